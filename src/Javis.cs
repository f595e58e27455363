/*
 * Ties shop and ad checks to actions. The Test methods each return a ResultBox with the first
 * failing reason, or success. Try_Use_AdsAutoSpin runs the rewarded-ad flow and starts auto spin
 * when the ad succeeds. JavisAsk builds the confirmation popups for shop purchases.
 */
using System.Linq;
using UnityEngine;
using System.Text;
using System;

public class Javis : MonoBehaviour {
    #region singleton
    public static Javis ins { get; private set; }
    void Awake() {
        ins = this;
    }
    void OnDestroy() {
        ins = null;
    }
    #endregion
    #region fuctions

    //지정된 Javis 악시아로 말을 하게 한다
    public void DisplayPopupNotice(string msg) {
        UiMsg.ins.BringIn(msg, null, EMessageType.JustYes);
    }

    /// <summary>
    /// The jewel balance is checked against the price of shop item 3, and then the code checks that
    /// auto spin is not already running.
    /// </summary>
    public ResultBox Test_Use_JemAutoSpin(){
        ResultBox rbox = new ResultBox();
        int price = (int)GameCost.ShopItem(3);
        if((int)PlayerInfo.Ins.Jewel < price) {
            rbox.SetFail(GameResult.Fail, Msg.Error_LackJewel);
        }else if (AutoSpin.ins.isPlaying) {
            rbox.SetFail(GameResult.Fail, Msg.AUTO_ALREADY_ACTIVE);
        }else {
            rbox.SetSuccess(GameResult.Success, "Success");
        }
        return rbox;
    }

    /// <summary>
    /// Checks run in order: an ad is loaded, auto spin is idle, and the ad timer for slot 13 is
    /// ready. Both ad failures use the same message.
    /// </summary>
    public ResultBox Test_Use_AdsAutoSpin() {
        ResultBox rbox = new ResultBox();
        if (!PAdManager.ins.isReadyRewaredVideo) {
            rbox.SetFail(GameResult.Fail, Msg.AD_NOT_READY);
        }else if (AutoSpin.ins.isPlaying) {
            rbox.SetFail(GameResult.Fail, Msg.AUTO_ALREADY_ACTIVE);
        } else if (!AdTimer.ins.IsReady(13)) {
            rbox.SetFail(GameResult.Fail, Msg.AD_NOT_READY);
        }else {
            rbox.SetSuccess(GameResult.Success, "Success");
        }
        return rbox;
    }

    /// <summary>
    /// The player needs enough jewels for shop item 4, and at least one skill must be in cooldown.
    /// </summary>
    public ResultBox Test_ResetCooldown() {
        InfoShop shopInfo = DicShop.Data(4);
        ResultBox rbox = new ResultBox();

        if((int)PlayerInfo.Ins.Jewel < (int)shopInfo.cost) {
            rbox.SetFail(GameResult.Fail, Msg.Error_LackJewel);
        }else if (!SkillManager.ins.anySkillInCooldown) {
            rbox.SetFail(GameResult.Fail, Msg.SKILL_NOT_IN_COOLDOWN);
        }else {
            rbox.SetSuccess(GameResult.Success);
        }
        return rbox;
    }

    public void Ask_Use_AdsAutoSpin(System.Action<ResultBox> onFInish) {
        UiMsg.ins.BringIn(Msg.ASK_SEE_ADS_FOR_AUTOSPIN, onFInish, EMessageType.YesOrNo);
    }

    System.Action<ResultBox> mOnTryUse_AdsAutoSpin;

    /// <summary>
    /// The callback is stored so the ad result can reach it later. A blind covers the screen while
    /// the ad plays. When a check fails, the callback receives the failure immediately and no ad is
    /// shown.
    /// </summary>
    public void Try_Use_AdsAutoSpin(System.Action<ResultBox>onFinish) {
        mOnTryUse_AdsAutoSpin = onFinish;
        ResultBox rbox = Test_Use_AdsAutoSpin();
        if (rbox.isSuccess) {
            PUiSuperBlind.ins.BringIn(gameObject);
            PAdManager.ins.ShowRewardedAd(Try_Use_AdsAutoSpin_OnAdsResult);
        } else {
            PUtil.Toss(onFinish, rbox);
        }
    }

    void Try_Use_AdsAutoSpin_OnAdsResult(ResultBox rbox) {
        // The blind is removed first, whatever the ad result.
        PUiSuperBlind.ins.DissMiss(gameObject);
        // Auto spin starts and the ad timer restarts only if the ad was watched and no auto spin
        // began meanwhile; the ad result is passed on either way.
        if (rbox.isSuccess && !AutoSpin.ins.isPlaying) {
            AdTimer.ins.WatchedAd(Const.INDEX_SHOP_AD_AUTOSPIN);
            AutoSpin.ins.StartSkill(GameSetting.ADS_AUTOSPIN_TIME);                //광고시간 1분
        }
        PUtil.Toss(mOnTryUse_AdsAutoSpin, rbox);
    }

    /// <summary>
    /// 지연구매류의 아이템인가?
    /// </summary>
    public bool IsDealyShopItem(InfoShop info) {
        // Any positive delay marks a delayed-purchase item.
        if(info.delay > 0) {
            return true;
        }
        return false;
    }
	#endregion
}


public class JavisAsk {
    public static void Buy_PingpongBreak(System.Action<ResultBox> onfinish) {
        InfoShop info = DicShop.Data(Const.INDEX_SHOP_PINGPONG);
        string itemName = DicLng.Data(info.nameCode);
        // The format string receives the cost first and the item name second.
        string strAsk = string.Format(Msg.ASK_BUY_SKILL, info.cost, itemName);
        UiMsg.ins.BringIn(strAsk, onfinish, EMessageType.YesOrNo);
    }

    /// <summary>
    /// The text shows the name, a blank line, the description, the store's localized price, another
    /// blank line and the confirmation question.
    /// </summary>
    public static void Buy_SpecialShopItem(int index, System.Action<ResultBox> onFinish) {
        InfoSepcialShop info = DicSpecialShop.Data(index);
        StringBuilder sb = new StringBuilder();
        sb.Append(DicLng.Data(info.nameCode));
        sb.AppendLine();
        sb.AppendLine();
        sb.Append(DicLng.Data(info.descCode));
        sb.AppendLine();
        sb.Append(PUnityInApp.ins.GetLocalizedPurchasePriceString(info.ProductId));
        sb.AppendLine();
        sb.AppendLine();
        sb.Append(Msg.REALLY_BUY_THAT);
        UiMsg.ins.BringIn(sb.ToString(), onFinish, EMessageType.YesOrNo);
    }
}
