/*
 * Drives one auto-spin button that starts an auto-spin either by paying jewels or by watching an
 * ad, then shows its progress. Both paths end in StartCooldown, whose coroutine copies
 * AutoSpin.ins's fill and remaining time onto the button once a second until auto-spin stops. For
 * the Gold type, the button then turns grey and counts down through PRemainTime until another ad
 * is ready. The three Set*Mode methods recolour the face and fill sprites, and ready mode also
 * hides the time label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemJemAutoSpin : MonoBehaviour {

    public UILabel lbTime;
    public UISprite stColorBg;

    /// <summary>
    /// Picks the purchase path in BtnJemAutoSpin and decides whether the ad cooldown is tracked
    /// when an auto-spin run ends.
    /// </summary>
    public AutoType autoType;

    public UISprite stFace;

    public enum AutoType {

        Gold = 1,
        Jem = 2
    }

    void Start() {

        lbTime.gameObject.SetActive(false);
        stColorBg.fillAmount = 1f;
    }

    /// <summary>
    /// Resets the look; for Gold it also checks right away whether the ad is still cooling down, so
    /// the button opens in the grey countdown state.
    /// </summary>
    public void Init() {

        SetReadyMode();

        if (autoType == AutoType.Gold) {

            ProcessRemain();
        }
    }

    /// <summary>
    /// Jem asks for a jewel purchase; any other value goes through the ad flow.
    /// </summary>
    public void BtnJemAutoSpin() {

        if (autoType == AutoType.Jem) {

            Try_JemAutoSpinProcess();

        } else {

            Try_AdsAutoSpinProcess();
        }
    }

    /// <summary>
    /// The ad flow has three steps: a synchronous check whose failure message is shown, an
    /// asynchronous ask step, then the actual use. Only success of the last step starts the
    /// cooldown; a failed ask result is dropped without a message.
    /// </summary>
    void Try_AdsAutoSpinProcess() {

        ResultBox result = Javis.ins.Test_Use_AdsAutoSpin();

        if (result.isSuccess) {

            Javis.ins.Ask_Use_AdsAutoSpin(OnResultAdsAutoSpin);

        } else {

            UiMsg.ins.BringIn(result.msg, null);
        }
    }

    void OnResultAdsAutoSpin(ResultBox rbox) {

        if (rbox.isSuccess) {

            Javis.ins.Try_Use_AdsAutoSpin(OnResultUsingAdsAutoSpin);
        }
    }

    void OnResultUsingAdsAutoSpin(ResultBox rbox) {

        if (rbox.isSuccess) {

            StartCooldown();

        } else {

            UiMsg.ins.BringIn(rbox.msg, null);
        }
    }

    void Try_JemAutoSpinProcess() {

        // Checks first, then asks the player with a Yes/No box; only a successful answer leads to
        // the jewel purchase.
        ResultBox result = Javis.ins.Test_Use_JemAutoSpin();

        if (result.isSuccess) {

            UiMsg.ins.BringIn(GameDesc.AskAutoSpecialUsing(), OnResultJemAutoSpin, EMessageType.YesOrNo);

        } else {

            UiMsg.ins.BringIn(result.msg, null);
        }
    }
    
    void OnResultJemAutoSpin(ResultBox rbox) {

        if (rbox.isSuccess) {

            InfoShop info = DicShop.Data(3);

            GameCore.ins.BuyJewelSkill(info, OnResultBuySkillResetCooldown);
        }
    }
    
    void OnResultBuySkillResetCooldown(ResultBox rbox) {

        if (rbox.isSuccess) {

            // The game is saved right after a successful purchase, before the visual cooldown
            // starts.
            SaveManager.ins.Save();

            StartCooldown();

        } else {

            UiMsg.ins.BringIn(rbox.msg, null);
        }
    }

    public void StartCooldown() {

        // Stopping every coroutine first keeps a single cooldown loop running when this is called
        // again during a run.
        StopAllCoroutines();
        StartCoroutine(CooldownRoutine());
    }

    IEnumerator CooldownRoutine() {

        SetActiveMode();

        lbTime.gameObject.SetActive(true);

        while(true) {

            if (!AutoSpin.ins.isPlaying) {
                break;
            }

            stColorBg.fillAmount = AutoSpin.ins.cooldownPersent;
            lbTime.text = PUtil.FloatToMinSec(AutoSpin.ins.remainTime);

            // Polled once per second, so the fill and label can trail AutoSpin by up to a second.
            yield return new WaitForSeconds(1f);
        }

        SetReadyMode();

        // After the run, a Gold button may go straight into the ad countdown; a Jem button only
        // hides its label.
        if (autoType == AutoType.Gold) {

            ProcessRemain();

        } else {

            lbTime.gameObject.SetActive(false);
        }

        stColorBg.fillAmount = 1f;
    }

    void ProcessRemain() {

        // Nothing happens when the ad is ready; otherwise the label and grey mode stay up until
        // PRemainTime calls OnCooldownFinish for the end time from AdTimer.
        if (!AdTimer.ins.IsReady(Const.INDEX_SHOP_AD_AUTOSPIN)) {

            lbTime.gameObject.SetActive(true);

            SetCooldownMode();

            PRemainTime.Active(
                lbTime.gameObject,
                AdTimer.ins.EndTime(Const.INDEX_SHOP_AD_AUTOSPIN),
                OnUpdateRemainTime,
                OnCooldownFinish
            );
        }
    }
    
    void OnUpdateRemainTime(PRemainTime prtime) {
        
        // The fill grows as the remaining share falls: remainPserent 0.25 gives a fill of 0.75,
        // drawn inverted in cooldown mode.
        stColorBg.fillAmount = 1f - prtime.remainPserent;
    }
    
    void OnCooldownFinish() {
        
        SetReadyMode();
        
        lbTime.gameObject.SetActive(false);
    }

    void SetActiveMode() {

        // Clears the invert that cooldown mode sets; ready mode leaves invert as it was.
        stColorBg.invert = false;
        stFace.color     = Color.white;
        stColorBg.color  = Color.yellow;
    }

    void SetCooldownMode() {

        stColorBg.invert = true;
        stFace.color     = Color.gray;
        stColorBg.color  = Color.white;
    }

    void SetReadyMode() {

        stFace.color    = Color.white;
        stColorBg.color = Color.white;

        lbTime.gameObject.SetActive(false);
    }
}
