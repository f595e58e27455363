/*
 * Runs in-game purchases: one-off pingpong-break buys, skill cooldown resets paid for by a
 * rewarded ad or by jewels, and special shop items bought through the in-app store. Each flow
 * chains confirmation dialogs, GameCore calls and callbacks. Any state a later callback needs is
 * kept in fields between steps: static fields for cooldown resets and instance fields for the
 * special shop. Special shop purchases go through Ins, whose GameObject is created on first access
 * and owns the input blind. Results reach the caller only through the supplied callbacks, usually
 * after the player closes a message.
 */
using UnityEngine;

/// <summary>
/// (Mono for Instance) 대부분의 구매를 관장한다.
/// </summary>
public class JavisBuy : MonoBehaviour
{
    static JavisBuy mIns;
    public static JavisBuy Ins
    {
        get
        {
            // The instance is created lazily, and OnDestroy clears mIns, so the next access after
            // destruction builds a fresh GameObject.
            if (mIns == null)
            {
                GameObject go = new GameObject("JavisBuy");
                mIns = go.AddComponent<JavisBuy>();
                return mIns;
            }
            return mIns;
        }
    }
    #region # One Time # 

    public static void Buy_PingpongBreak(System.Action onFinish)
    {
        InfoShop info = DicShop.Data(Const.INDEX_SHOP_PINGPONG); // 핑퐁 부러뜨리기 
        GameCore.ins.BuyPingpongBreak(
            buyResult =>
            {
                // Either way onFinish runs once: after the error dialog is closed, or after the
                // save completes.
                if (buyResult.isFail)
                {
                    UiMsg.ins.BringIn(buyResult.msg, msgResult =>
                    {
                        PUtil.Toss(onFinish);
                    }, EMessageType.JustYes);
                    return;
                }
                UiSaving.ins.BringIn(Msg.SAVING);
                SaveManager.ins.Save(false, false, saveResult =>
                {
                    UiSaving.ins.DissMiss();
                    PUtil.Toss(onFinish);
                });
            }
        );
    }
    #region # ResetCooldownAt # 

    /// <summary>
    /// These statics carry one request from the confirmation dialog to the ad callback. A second
    /// call before the first finishes overwrites them, so later callbacks act on the latest skill,
    /// owner and callback.
    /// </summary>
    static System.Action<ResultBox> onResultBuyCooldown;
    static int mIndexForSkillReset;
    static GameObject mOnwerForSkillReset;
    public static void BuyResetCooldownAt(int skillIndex, GameObject onwer, System.Action<ResultBox> onFinish)
    {
        mOnwerForSkillReset = onwer;

        onResultBuyCooldown = onFinish;
        mIndexForSkillReset = skillIndex;

        InfoSkill skill = DicSkill.Data(mIndexForSkillReset);

        string skillName = DicLng.Data(skill.nameCode);
        string msg = string.Format(Msg.RESETCOOLDOWN_SKILL_X, skillName);

        // Only the Yes answer continues in OnResultBuyCooldownAt; on No the onFinish callback is
        // never invoked.
        UiMsg.ins.BringIn(msg, OnResultBuyCooldownAt, EMessageType.YesOrNo);
    }

    static void OnResultBuyCooldownAt(ResultBox rbox)
    {
        if (rbox.isSuccess)
        {
            // 시전 중지.
            ResultBox testReset = GameCore.ins.ResetCooldownAtTest(mIndexForSkillReset);
            // The reset is tested before the ad is shown, so a reset that would fail never reaches
            // the ad. On failure only the message is shown and onResultBuyCooldown is not called.
            if (testReset.isSuccess)
            {
                // The blind is tied to the owner object and is removed in
                // OnResultBuyCooldownAt_SeeAds whatever the ad result.
                PUiSuperBlind.ins.BringIn(mOnwerForSkillReset);
                PAdManager.ins.ShowRewardedAd(OnResultBuyCooldownAt_SeeAds);
            }
            else
            {
                UiMsg.ins.BringIn(testReset.msg, null, EMessageType.JustYes);
            }
        }
    }

    static void OnResultBuyCooldownAt_SeeAds(ResultBox rbox)
    {
        PUiSuperBlind.ins.DissMiss(mOnwerForSkillReset);

        if (rbox.isSuccess)
        {
            // Only a successful ad view performs the real reset, which passes its result to the
            // caller's callback. A failed ad hands the ad's ResultBox straight back.
            GameCore.ins.ResetCooldownAt(mIndexForSkillReset, onResultBuyCooldown);
        }
        else
        {
            PUtil.Toss(onResultBuyCooldown, rbox);
        }
    }

    public static void BuyResetCooldown(System.Action<ResultBox> onFinish)
    {
        onResultBuyCooldown = onFinish;

        // The cost is truncated to int only for the message text; the actual charge happens inside
        // BuyJewelSkill.
        int cost = (int)GameCost.Shop(Const.INDEX_SHOP_RESETCOOLDOWN); // 스킬 쿨타임을 초기화 한다.
        string msg = string.Format(Msg.ASK_BUY_SKILL_RESET_COOLDOWN, cost);

        UiMsg.ins.BringIn(msg, OnResultAskBuyResetCooldown, EMessageType.YesOrNo);
    }

    static void OnResultAskBuyResetCooldown(ResultBox rbox)
    {
        if (rbox.isSuccess)
        {
            InfoShop info = DicShop.Data(4);
            // As on the ad path, onResultBuyCooldown is called only when the player answers Yes.
            GameCore.ins.BuyJewelSkill(info, onResultBuyCooldown);
        }
    }
    #endregion

    // 스페셜 상점 구매. 
    #region # Special Shop # 
    System.Action<PResult, bool> mOnFinish_SpecialShop;
    System.Action mOnDeffered_SpecialShop;
    InfoSepcialShop mInfoSpecialShop;



    /// <summary>
    /// The result is exactly TestPay's verdict for the item's cost type and amount; nothing else is
    /// checked.
    /// </summary>
    public static ResultBox TestBuy_SpecialShopItem(InfoSepcialShop infoSpecialShop)
    {
        ResultBox result = new ResultBox();

        // Pay check 
        result = TestPay(infoSpecialShop.costType, infoSpecialShop.cost);
        if (result.isFail)
            return result;

        return result;
    }

    public void Buy_SpecialShopItem(int index, System.Action<PResult, bool> onFinish, System.Action onDeffered = null)
    {
        // Only one store purchase may run at a time. A second request fails at once with deferred
        // set to false and leaves the stored callbacks of the running purchase untouched.
        if (PUnityInApp.ins.isBuying)
        {
            PResult presult = new PResult();
            presult.SetFail(FailCode.NONE, Msg.BUY_ALREADY_PROCESSING);
            PUtil.Toss(onFinish, presult, false);
            return;
        }

        this.mOnFinish_SpecialShop = onFinish;
        this.mOnDeffered_SpecialShop = onDeffered;
        mInfoSpecialShop = DicSpecialShop.Data(index);

        // The blind blocks input until the store answers through OnResult_Buy_Cash or
        // OnDeffered_Buy_Cash, and both of them dismiss it.
        PUiSuperBlind.ins.BringIn(gameObject);
        string productId = mInfoSpecialShop.ProductId;
        PUnityInApp.ins.BuyProductID(productId, OnResult_Buy_Cash, OnDeffered_Buy_Cash);
    }

    private void OnResult_Buy_Cash(ResultBox rbox, bool defferedMode)
    {
        PResult result = new PResult();

        PUiSuperBlind.ins.DissMiss(gameObject);
        if (rbox.isSuccess)
        {
            // 결제 및 보상
            Pay(mInfoSpecialShop.costType, mInfoSpecialShop.cost);
            // Pay and Reward run before the save, so the saved data already holds the reward when
            // the caller is notified.
            Reward(mInfoSpecialShop.goodsType, mInfoSpecialShop.goodsCount);
            // 세이브
            SaveManager.ins.Save();

            result.SetSuccess();
            // A deferred result arrives outside the purchase dialog flow, so it is shown as a
            // five-second top message instead of a modal dialog.
            if (defferedMode)
            {
                UiTopFixedMsg.ins.BringIn(Msg.BUY_ALLOW_SUCCESS, 5f);
                PUtil.Toss(mOnFinish_SpecialShop, result, defferedMode);
                return;
            }
            PUtil.Toss(mOnFinish_SpecialShop, result, defferedMode);
            return;
        }
        // 실패.
        result.SetFail(FailCode.NONE, rbox.msg);

        // 지연모드
        if (defferedMode)
        {
            UiTopFixedMsg.ins.BringIn(rbox.msg, 5f);

            PUtil.Toss(mOnFinish_SpecialShop, result, defferedMode);
            return;
        }

        // 기본 모드 
        UiMsg.ins.BringIn(rbox.msg, rboxJestMessage =>
        {
            // In normal mode the caller learns of the failure only after the player closes the
            // message.
            PUtil.Toss(mOnFinish_SpecialShop, result, defferedMode);
        }, EMessageType.JustYes);
    }
    /// <summary>
    /// Called when the store reports the purchase as pending. The final outcome comes later through
    /// OnResult_Buy_Cash with deferred mode set.
    /// </summary>
    private void OnDeffered_Buy_Cash()
    {
        PUiSuperBlind.ins.DissMiss(gameObject);
        UiMsg.ins.BringIn(Msg.BUY_CASH_WAIT_ALLOW, rbox =>
        {
            UiTopFixedMsg.ins.BringIn(Msg.WAIT_FOR_BUY_ALLOW_BY_PARENT);

            PUtil.Toss(mOnDeffered_SpecialShop);
        }, EMessageType.JustYes);
    }

    // 구매 가능한지 먼저 테스트 한다. 
    static ResultBox TestPay(CostType type, float cost)
    {
        ResultBox result = new ResultBox();
        // Starts as success and is overwritten only when a check fails.
        result.SetSuccess(GameResult.Success, "Success");

        switch (type)
        {
            case CostType.Jewel:
                // Both sides are truncated to int before comparing: with 9 jewels and a cost of
                // 9.7 the check is 9 < 9, which is false, so the buy passes. Any cost type other
                // than Jewel fails as unknown.
                if ((int)PlayerInfo.Ins.Jewel < (int)cost)
                    result.SetFail(GameResult.Fail, Msg.Error_LackJewel);
                break;
            default:
                result.SetFail(GameResult.Fail, Msg.Error_Unknown);
                break;
        }
        return result;
    }

    static void Pay(CostType type, float cost)
    {
        switch (type)
        {
            case CostType.Jewel:
                PlayerInfo.Ins.Jewel -= (int)cost;
                break;
            // Cash costs change no balance here; Pay runs only after the store purchase has
            // succeeded.
            case CostType.Cash:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Goods types not listed below grant nothing.
    /// </summary>
    static void Reward(GoodsType type, int count)
    {
        switch (type)
        {
            case GoodsType.Star:
                GameCore.ins.PlusStar(count);
                break;
            case GoodsType.PinpongBreak:
                BreakPingPongStick.ins.Active(count);
                break;
            case GoodsType.AutoSpin70:
                AutoSpin70.ins.Active(count);
                break;
            case GoodsType.TimeMachine:
                // TimeMachine always adds exactly one, ignoring count.
                GameCore.ins.PlusTimeMachine(1);
                break;
            default:
                break;
        }
    }
    #endregion
    #endregion


    void OnDestroy()
    {
        if (mIns == this)
            mIns = null;
    }
}
