/*
 * Shows rewarded video ads and reports the outcome as a ResultBox. Ready builds the component once
 * under PCore.ins.tn and initializes the ads service at that moment. ShowRewardedAd stores the
 * caller's callback, and either the show-result handler or an immediate not-ready failure delivers
 * the ResultBox to it through PUtil.Toss.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;

public class PAdManager : MonoBehaviour
{
    Action<ResultBox> mOnFinish;

    public static PAdManager ins { get; private set; }

    public static PAdManager Ready()
    {
        if (ins == null)
        {
            var obj = new GameObject("PAdManager");
            obj.transform.SetParent(PCore.ins.tn);
            ins = obj.AddComponent<PAdManager>();

            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }
        return ins;
    }

    void OnDestroy()
    {
        if (ins == this)
        {
            ins = null;
        }
    }

    #region Rewared Video
    public bool isReadyRewaredVideo
    {
        get
        {
            return Advertisement.IsReady("rewardedVideo");
        }
    }
    
    public void ShowRewardedAd(Action<ResultBox> onFinish)
    {
        // The callback is kept in one field, so a second request made before the first ad ends
        // replaces the callback that the first result goes to.
        mOnFinish = onFinish;
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            var resultBox = new ResultBox();
            resultBox.SetFail(GameResult.Fail, Msg.AD_NOT_READY);
            PUtil.Toss(mOnFinish, resultBox);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        var resultBox = new ResultBox();
        // Finished maps to success, Skipped to a failure carrying Error_Skipped, and Failed to a
        // failure carrying Error_Unknown. Any other value sends the ResultBox as it was
        // constructed.
        switch (result)
        {
            case ShowResult.Finished:
                resultBox.SetSuccess(GameResult.Success, "Success");
                break;
            case ShowResult.Skipped:
                resultBox.SetFail(GameResult.Fail, Msg.Error_Skipped);
                break;
            case ShowResult.Failed:
                resultBox.SetFail(GameResult.Fail, Msg.Error_Unknown);
                break;
        }
        PUtil.Toss(mOnFinish, resultBox);
    }
    #endregion
}
