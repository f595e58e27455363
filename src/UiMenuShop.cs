/*
 * Runs the shop panel: it builds one row per active shop entry once, and routes a row's purchase
 * by the entry's category string. Buy stores the clicked row and its shop data in fields. Each
 * flow, whether it is a rewarded ad, a skill purchase, a cash product, a jewel-to-gold exchange or
 * a pingpong break, then finishes in a callback that reads those fields. Callbacks report the
 * outcome through the shared message box.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiMenuShop : MonoBehaviour, PAwake {
    public static UiMenuShop ins { get; private set; }

    public UIGrid itemGrid;

    /// <summary>
    /// Set by Buy and read by the asynchronous result callbacks, so they must still describe the
    /// clicked item when those callbacks arrive.
    /// </summary>
    private ScrollItemUpgrade mProcessingItem;
    private InfoShop mCurrentInfo;

    public void PAwake() {
        ins = this;
        gameObject.SetActive(false);
    }

    public void PStart() {
    }

    private void OnDestroy() {
        if (ins == this) {
            ins = null;
        }
    }

    public void BringIn() {
        gameObject.SetActive(true);
        UpdateList();
        UpdateDisplay();
    }

    public void DissMiss() {
        gameObject.SetActive(false);
    }

    List<ScrollItemUpgrade> mListItems = new List<ScrollItemUpgrade>();

    public void Init() {
        UpdateList();
    }

    private void UpdateList() {
        // Rows are made only once; later calls only let BringIn refresh them through
        // UpdateDisplay.
        if (mListItems.Count > 0)
            return;

        MakeShopItem();

        itemGrid.Reposition();
    }

    private void MakeShopItem() {
        foreach (var item in DicShop.dicData) {
            // Inactive shop entries get no row.
            if (!item.Value.active)
                continue;

            GameObject newObj = PUtil.InstanceGameObject(UiMenu.ins.resItem, itemGrid.transform);
            newObj.SetActive(true);
            // Rows are named by the entry's sort value, zero padded, rather than by key.
            newObj.name = item.Value.sort.ToString("00");

            ScrollItemUpgrade ui = newObj.GetComponent<ScrollItemUpgrade>();
            ui.Init(item.Value);

            mListItems.Add(ui);
        }
    }

    private void UpdateDisplay() {
        foreach (var item in mListItems) {
            item.UpdateDisplay();
        }
    }

    public void Buy(ScrollItemUpgrade item) {
        mProcessingItem = item;
        // The row's index selects the full shop entry, whose category string picks the flow; an
        // unknown category does nothing.
        mCurrentInfo = DicShop.Data(item.infoBase.index);
        switch (mCurrentInfo.category) {
            case "ad":
                Buy_Ad();
                break;
            case "skill":
                Buy_Skill();
                break;
            case "cash":
                Buy_Cash();
                break;
            case "exchange":
                Exchange_JewelToGold();
                break;
            case "pingpong":
                Buy_PingpongBreak();
                break;
            default:
                break;
        }
    }

    private void Buy_Ad() {
        // Both the ad network and the per-entry ad timer must be ready, and either failing gives
        // the same not-ready message.
        if (!PAdManager.ins.isReadyRewaredVideo) {
            UiMsg.ins.BringIn(Msg.AD_NOT_READY, null, EMessageType.JustYes);
            return;
        }
        if (!AdTimer.ins.IsReady(mCurrentInfo.index)) {
            UiMsg.ins.BringIn(Msg.AD_NOT_READY, null, EMessageType.JustYes);
            return;
        }
        // A blocking overlay covers the panel while the ad plays; OnFinishAd removes it first,
        // whatever the result.
        PUiSuperBlind.ins.BringIn(gameObject);
        PAdManager.ins.ShowRewardedAd(OnFinishAd);
    }

    private void Buy_Skill() {
        switch (mCurrentInfo.subCategory) {
            case "auto_special":
                Buy_Skill_AutoSpecial();
                break;
            case "reset_skill":
                Buy_Skill_ResetCoolDown();
                break;
            default:
                break;
        }
    }

    private void Buy_Cash() {
        JavisCashBuy.Ins.BuyCash(mCurrentInfo.productId, mCurrentInfo.reward, null, null);
    }

    private void Exchange_JewelToGold() {
        // Shows the gold the player would get, computed as the current monster's gold times the
        // entry's reward, next to the jewel cost.
        string gold = (Monster.ins.monsterGold * mCurrentInfo.reward).ToGameDisplay();
        string msg = string.Format(Msg.EXCHANGE_ASK_X_X, mCurrentInfo.cost, gold);
        // Nothing is exchanged until the player answers Yes in the box.
        UiMsg.ins.BringIn(msg, OnResult_Exchange_JewelToGold, EMessageType.YesOrNo);
    }

    private void Buy_PingpongBreak() {
        // Asks first, and OnResult_PingpongBreak makes the purchase only on a Yes.
        JavisAsk.Buy_PingpongBreak(OnResult_PingpongBreak);
    }

    private void Buy_Skill_AutoSpecial() {
        string msg = GameDesc.AskAutoSpecialUsing();
        UiMsg.ins.BringIn(msg, OnSelectBuySkillAutoSpecial, EMessageType.YesOrNo);
    }

    private void Buy_Skill_ResetCoolDown() {
        JavisBuy.BuyResetCooldown(OnResultBuySkillResetCooldown);
    }

    private void OnResult_Exchange_JewelToGold(ResultBox rbox) {
        if (rbox.isSuccess) {
            // The success text recomputes the gold from the monster's gold at this moment, not
            // from the figure shown in the question.
            GameCore.ins.ExchangeJewelToGold(mCurrentInfo, (exchangeResult) => {
                if (exchangeResult.isSuccess) {
                    string gold = (Monster.ins.monsterGold * mCurrentInfo.reward).ToGameDisplay();
                    string msg = string.Format(Msg.EXCHANGE_SUCCESS_X, gold);

                    UiMsg.ins.BringIn(msg, null, EMessageType.JustYes);
                } else {
                    UiMsg.ins.BringIn(exchangeResult.msg, null, EMessageType.JustYes);
                }
            });
        } else {
        }
    }

    private void OnResult_PingpongBreak(ResultBox rbox) {
        if (rbox.isSuccess) {
            JavisBuy.Buy_PingpongBreak(null);
        }
    }

    private void OnSelectBuySkillAutoSpecial(ResultBox rbox) {
        if (rbox.isSuccess) {
            // The jewel purchase runs only after the player confirms in the message box.
            GameCore.ins.BuyJewelSkill(mCurrentInfo, OnResultBuySkillAutoSpecial);
        }
    }

    // 자동예혼 구매
    private void OnResultBuySkillAutoSpecial(ResultBox rbox) {
        if (rbox.isSuccess) {
            // On success, the cooldown starts on the auto-spin item found by name in the object
            // holder.
            GameObject go = PObjectHolder.Get("ItemJemAutoSpin");
            ItemJemAutoSpin item = go.GetComponent<ItemJemAutoSpin>();
            item.StartCooldown();
        } else {
            UiMsg.ins.BringIn(rbox.msg, null, EMessageType.JustYes);
        }
    }

    // 쿨타임표시 초기화
    private void OnResultBuySkillResetCooldown(ResultBox rbox) {
        if (rbox.isSuccess) {
            UiSkill.Ins.UpdateDisplay();
            UiMsg.ins.BringIn(Msg.COMPLETE_RESETCOOLDOWN, null, EMessageType.JustYes);
        } else {
            UiMsg.ins.BringIn(rbox.msg, null, EMessageType.JustYes);
        }
    }

    // 광고 시청
    private void OnFinishAd(ResultBox rbox) {
        PUiSuperBlind.ins.DissMiss(gameObject);

        if (rbox.isSuccess) {
            // Records the watch against this entry's ad timer, then refreshes rows so timers and
            // buttons show the new state.
            AdTimer.ins.WatchedAd(mCurrentInfo.index);
            UpdateDisplay();

            switch (mCurrentInfo.subCategory) {
                case "gold": {
                    // Gold reward = current monster gold × entry reward, then scaled by the star
                    // bonus; the int Random.Range passes 10 to 19.
                    BigInt gold = Monster.ins.monsterGold * mCurrentInfo.reward;
                    gold = GmCalc.GoldUpByStar(gold);
                    GameManager.ins.GiveGold(gold, Vector3.zero, Random.Range(10, 20));

                    string text = string.Format(Msg.AD_REWARD_GOLD, gold.ToGameDisplay());
                    UiMsg.ins.BringIn(text, null, EMessageType.JustYes);
                }
                break;
                case "jewel": {
                    int reward = mCurrentInfo.reward;
                    // Jewel rewards are the entry's flat reward count, added straight to the
                    // balance.
                    PlayerInfo.Ins.Jewel = PlayerInfo.Ins.Jewel + reward;

                    string text = string.Format(Msg.AD_REWARD_JEWL, reward);
                    UiMsg.ins.BringIn(text, null, EMessageType.JustYes);
                }
                break;
                default:
                    break;
            }
        } else {
            UiMsg.ins.BringIn(rbox.msg, null, EMessageType.JustYes);
        }
    }
}
