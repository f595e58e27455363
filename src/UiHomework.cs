/*
 * Runs a popup that pays out a Homework gold reward, either normally or at the doubled amount
 * after a rewarded ad. Colliders are disabled during each animation and during the post-ad delay,
 * so buttons cannot be pressed twice. Both payout paths give gold through GameManager, call
 * Homework.ins.CompleteGain and then close the popup. goBlind is shown whenever the double option
 * is unavailable.
 */
using UnityEngine;
using System.Collections;

public class UiHomework : MonoBehaviour, PAwake
{
    public static UiHomework ins { get; private set; }
    void OnDestroy() { if (ins == this) ins = null; }

    private PAnimPlayer animPlayer;

    public void PAwake()
    {
        ins = this;

        animPlayer = gameObject.GetComponentInChildren<PAnimPlayer>();

        gameObject.SetActive(false);
    }

    public GameObject       goBlind;
    public UILabel          lbRewardDesc, lbDoubleDesc;
    public UILabel          lbBtnGain, lbBtnGainDouble;

    #region ============================================================================================================== pop 등장/퇴장

    public void BringIn()
    {
        PUi.ins.PlayAudioUiOpen();
        gameObject.SetActive(true);

        StartCoroutine(BringInRoutine());
    }

    IEnumerator BringInRoutine()
    {
        // Buttons stay unclickable until the bring-in animation has finished.
        PUtil.EnableCollider2D(gameObject, false);

        UpdateDisplay();

        animPlayer.Play(PAnimGroup.GroupBringIn);

        yield return new WaitForSeconds(animPlayer.PlayTime(PAnimGroup.GroupBringIn));

        PUtil.EnableCollider2D(gameObject, true);
    }

    public void DissMiss()
    {
        PUi.ins.PlayAudioUiClose();
        StartCoroutine(DissMissRoutine());
    }

    IEnumerator DissMissRoutine()
    {
        PUtil.EnableCollider2D(gameObject, false);
        PUi.ins.PlayAudioUiClose();

        animPlayer.Play(PAnimGroup.GroupDissMiss);

        yield return new WaitForSeconds(animPlayer.PlayTime(PAnimGroup.GroupDissMiss));

        gameObject.SetActive(false);
    }

    public void BtnCancel()
    {
        DissMiss();
    }

    #endregion

    #region ============================================================================================================== 화면 업데이트

    public void UpdateDisplay()
    {
        lbRewardDesc.text = string.Format(Msg.HOMEWORK_REWARD_DESC_X, Homework.ins.rewardGold.ToGameDisplay());
        lbDoubleDesc.text = Msg.HOMEWORK_HOW_TO_GAIN_DOUBLE;
        lbBtnGain.text = Msg.HOMEWORK_JUST_GAIN;
        lbBtnGainDouble.text = Msg.HOMEWORK_GAIN_DOUBLE_BY_ADS;

        // goBlind is toggled only when its state disagrees with isDoubleGain, so an already
        // correct state is left untouched.
        if(Homework.ins.isDoubleGain == true && goBlind.activeSelf == true)
        {
            goBlind.SetActive(false);
        }
        else if(Homework.ins.isDoubleGain == false && goBlind.activeSelf == false)
        {
            goBlind.SetActive(true);
        }
    }

    #endregion

    #region ============================================================================================================== 버튼 이벤트

    public void BtnGainNormal()
    {
        PUi.ins.PlayAudioClick();
        GainNormalNow();
        DissMiss();
    }

    public void BtnGainDouble()
    {
        PUi.ins.PlayAudioClick();

        // The double button does nothing while the double option is unavailable; the click sound
        // still plays.
        if (Homework.ins.isDoubleGain == false) return;

        SeeAdsForReward();
    }

    #endregion

    #region 광고 시청 관련
    void SeeAdsForReward()
    {
        // If no rewarded video is ready, the player gets a message and no blind is raised.
        if (PAdManager.ins.isReadyRewaredVideo == false)
        {
            UiMsg.ins.BringIn(Msg.AD_NOT_READY, null, EMessageType.JustYes);
            return;
        }

        // The super blind covers the popup until the ad callback arrives.
        PUiSuperBlind.ins.BringIn(gameObject);
        PAdManager.ins.ShowRewardedAd(OnFinish_ShowAds);
    }

    void OnFinish_ShowAds(ResultBox rbox)
    {
        // The blind is released on both success and failure.
        PUiSuperBlind.ins.DissMiss(gameObject);

        if (rbox.isSuccess == true)
        {
            StartCoroutine(DelayGainDouble());
        }
        else
        {
            UiMsg.ins.BringIn(rbox.msg, null, EMessageType.JustYes);
        }
    }
    #endregion

    /// <summary>
    /// The one-second pause runs with colliders off, so neither button can be pressed before the
    /// doubled gold is given.
    /// </summary>
    IEnumerator DelayGainDouble()
    {
        PUtil.EnableCollider2D(gameObject, false);
        yield return new WaitForSeconds(1f);

        GainDoubleNow();

        DissMiss();
    }

    void GainDoubleNow()
    {   
        Vector3 lbPos = PUtil.UiPosToGamePos(lbBtnGainDouble.transform.position);
        // Gold is spawned from the button's position converted to game space, as 10 to 19 pieces,
        // since the integer Random.Range excludes its upper bound.
        GameManager.ins.GiveGold(Homework.ins.rewardGoldDouble, lbPos, UnityEngine.Random.Range(10, 20));

        Homework.ins.CompleteGain();
    }

    void GainNormalNow()
    {   
        Vector3 lbPos = PUtil.UiPosToGamePos(lbBtnGain.transform.position);
        GameManager.ins.GiveGold(Homework.ins.rewardGold, lbPos, UnityEngine.Random.Range(10, 20));

        Homework.ins.CompleteGain();

        DissMiss();
    }
}
