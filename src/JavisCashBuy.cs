/*
 * Sells jewels for real money through the in-app store. BuyCash stores the product, reward count
 * and callbacks in fields, blocks input and hands the product to PUnityInApp. The store answers
 * through OnResult_Buy_Cash, which adds the jewels, saves and reports, or through
 * OnDeffered_Buy_Cash when the purchase is pending. Only one purchase runs at a time, guarded by
 * PUnityInApp.isBuying.
 */
using UnityEngine;

/// <summary>
/// 현금을 주고 보석과 같은 게임 재화 구매를 관장한다.
/// </summary>
public class JavisCashBuy : MonoBehaviour
{
    static JavisCashBuy mIns;
    public static JavisCashBuy Ins
    {
        get
        {
            if (mIns == null)
            {
                GameObject go = new GameObject("JavisCashBuy");
                mIns = go.AddComponent<JavisCashBuy>();
                return mIns;
            }
            return mIns;
        }
    }

    #region # Cash # 
    string mProductId;
    int mProductRewardCount;
    System.Action<PResult, bool> mOnResult;
    System.Action mOnDeffecd;

    public void BuyCash(string productId, int count, System.Action<PResult, bool> onResult, System.Action onDeffed)
    {
        // If the store is busy, the new request fails at once without replacing the fields of the
        // purchase in progress.
        if (PUnityInApp.ins.isBuying)
        {
            PResult presult = new PResult();
            presult.SetFail(FailCode.NONE, Msg.BUY_ALREADY_PROCESSING);
            PUtil.Toss(onResult, presult, false);
            return;
        }

        this.mProductId = productId;
        this.mProductRewardCount = count;
        this.mOnResult = onResult;
        this.mOnDeffecd = onDeffed;

        PUiSuperBlind.ins.BringIn(gameObject);
        PUnityInApp.ins.BuyProductID(productId, OnResult_Buy_Cash, OnDeffered_Buy_Cash);
    }

    private void OnResult_Buy_Cash(ResultBox rbox, bool fromDeffered)
    {
        PResult result = new PResult();

        PUiSuperBlind.ins.DissMiss(gameObject);
        if (rbox.isSuccess)
        {
            // Jewels are added and saved before any message is shown, so the caller's callback
            // sees the updated balance.
            GameCore.ins.PlusJewelByShop(mProductRewardCount);
            SaveManager.ins.Save();
            result.SetSuccess();

            // Deferred results show a five-second top message and report immediately; normal
            // results report only after the player closes the dialog.
            if (fromDeffered)
            {
                UiTopFixedMsg.ins.BringIn(Msg.BUY_ALLOW_SUCCESS, 5f);
                PUtil.Toss(mOnResult, result, fromDeffered);
            }
            else
            {
                string msg = string.Format(Msg.BUY_SUCCESS_BUY_CASH, mProductRewardCount);
                UiMsg.ins.BringIn(msg, rboxJustMessage =>
                {
                    PUtil.Toss(mOnResult, result, fromDeffered);
                }, EMessageType.JustYes);
            }
        }
        else
        {
            result.SetFail(FailCode.NONE, rbox.msg);

            if (fromDeffered)
            {
                UiTopFixedMsg.ins.BringIn(rbox.msg, 5f);
                PUtil.Toss(mOnResult, result, fromDeffered);
            }
            else
            {
                UiMsg.ins.BringIn(rbox.msg, rboxJestMessage =>
                {
                    PUtil.Toss(mOnResult, result, fromDeffered);
                }, EMessageType.JustYes);
            }
        }
    }

    /// <summary>
    /// A pending purchase only notifies the player; the jewels are granted later, when
    /// OnResult_Buy_Cash arrives with fromDeffered true.
    /// </summary>
    private void OnDeffered_Buy_Cash()
    {
        PUiSuperBlind.ins.DissMiss(gameObject);
        UiMsg.ins.BringIn(Msg.BUY_CASH_WAIT_ALLOW, rbox =>
        {
            UiTopFixedMsg.ins.BringIn(Msg.WAIT_FOR_BUY_ALLOW_BY_PARENT);

            PUtil.Toss(mOnDeffecd);

        }, EMessageType.JustYes);
    }

    #endregion



    void OnDestroy()
    {
        if (mIns == this)
            mIns = null;
    }
}
