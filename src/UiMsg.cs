/*
 * Runs the one shared message box: it shows text with either a single Yes button or Yes/No, and
 * reports the choice through a callback. BringIn stores the callback and opens with an animation.
 * The back key and the backdrop are wired to BtnCancel. Every button goes through DissMiss, which
 * animates closed, deactivates the box and only then passes a ResultBox to the stored callback.
 */
using System.Collections;
using UnityEngine;

public class UiMsg : MonoBehaviour, PAwake {
    PAnimPlayer mAnimPlayer;

    public static UiMsg ins { get; private set; }
    public UILabel lbMsg;
    /// <summary>
    /// Only one callback is held; a second BringIn before closing replaces the first one.
    /// </summary>
    System.Action<ResultBox> mOnFinish;
    EMessageType mMessageType;

    public GameObject goJustYes;

    public GameObject goYesOrNo;

    public void PAwake() {
        ins = this;
        mAnimPlayer = transform.GetComponentInChildren<PAnimPlayer>();
        gameObject.SetActive(false);
    }

    public void PStart() {
    }

    public void BringIn(string msg, System.Action<ResultBox> onFinish = null, EMessageType messageType = EMessageType.JustYes) {
        PUi.ins.PlayAudioUiOpen();
        gameObject.SetActive(true);
        mOnFinish = onFinish;
        UpdateMsg(msg);
        // Turns both button groups off first, then on just the one needed; an unknown type falls
        // back to the single Yes button.
        UpdateMessageType(messageType);
        StartCoroutine(BringInRoutine());
    }

    IEnumerator BringInRoutine() {
        PUi.ins.BackKeyOn(BtnCancel);
        // The front blind blocks input while the opening animation plays and is lifted when it
        // ends.
        PUi.ins.FrontBlindOn(transform);
        // Tapping the dark background behind the box counts as Cancel.
        PUi.ins.BackBlindOn(transform, BtnCancel);

        mAnimPlayer.Play(PAnimGroup.GroupBringIn);
        yield return new WaitForSeconds(
            mAnimPlayer.PlayTime(PAnimGroup.GroupBringIn));

        PUi.ins.FrontBlindOff(transform);
    }

    public void DissMiss(ResultBox rbox) {
        PUi.ins.PlayAudioUiClose();
        StartCoroutine(DissMissRoutine(rbox));
    }

    IEnumerator DissMissRoutine(ResultBox rbox) {
        PUi.ins.BackBlindOff(transform);
        // The front blind blocks input again while the close animation plays.
        PUi.ins.FrontBlindOn(transform);

        mAnimPlayer.Play(PAnimGroup.GroupDissMiss);
        yield return new WaitForSeconds(
            mAnimPlayer.PlayTime(PAnimGroup.GroupDissMiss));

        PUi.ins.FrontBlindOff(transform);
        PUi.ins.BackKeyOff(BtnCancel);

        gameObject.SetActive(false);
        // The callback runs after the box is hidden, so it can open the box again with a new
        // message.
        PUtil.Toss(mOnFinish, rbox);
    }

    private void UpdateMsg(string msg) {
        lbMsg.text = msg;
    }

    private void UpdateMessageType(EMessageType messageType) {
        goJustYes.SetActive(false);
        goYesOrNo.SetActive(false);
        switch (messageType) {
            case EMessageType.JustYes:
                goJustYes.SetActive(true);
                break;
            case EMessageType.YesOrNo:
                goYesOrNo.SetActive(true);
                break;
            default:
                goJustYes.SetActive(true);
                break;
        }
    }

    public void BtnYes() {
        ResultBox rbox = new ResultBox();
        rbox.SetSuccess(GameResult.Yes);
        DissMiss(rbox);
    }

    public void BtnNo() {
        ResultBox rbox = new ResultBox();
        // No and Cancel both produce a failed result, so callers that check only isSuccess treat
        // them alike.
        rbox.SetFail(GameResult.No);
        DissMiss(rbox);
    }

    public void BtnCancel() {
        ResultBox rbox = new ResultBox();
        rbox.SetFail(GameResult.Cancel);
        DissMiss(rbox);
    }
}
