/*
 * Runs a gacha machine popup. Opening plays the "bring_in" animator clip, then loops the "IDLE"
 * spine animation on the machine. A play first asks for confirmation, then calls
 * GameCore.ins.Gacha, and on success runs a timed sequence of machine and ball animations.
 * PUiSuperBlind is raised for every transition and released at its end, which blocks input
 * meanwhile.
 */
using UnityEngine;
using System.Collections;

public class UiGacha : MonoBehaviour
{
    public static UiGacha ins { get; private set; }
    void OnDestroy() { if (ins == this) ins = null; }

    public void Awake()
    {
        ins = this;
        // The panel is prepared and then hidden at Awake; BringIn is the only entry point that
        // shows it.
        PUi.ReadyPanel(gameObject);
        gameObject.SetActive(false);
    }

    public Animator animator;

    public GameObject machine;

    public PSpinePlayer spinePlayer;

    public void BringIn()
    {
        gameObject.SetActive(true);
        StartCoroutine(BringInRoutine());
    }

    IEnumerator BringInRoutine()
    {   
        PUi.ins.PlayAudioUiOpen();

        PUi.ins.BackKeyOn(BtnCancel);
        PUiSuperBlind.ins.BringIn(gameObject);

        PUi.ins.BackBlindOn(transform);

        UpdateDisplay();

        if (spinePlayer == null)
        {
            // If no spine player was assigned in the inspector, one is added to the machine the
            // first time the panel opens and is reused afterwards.
            spinePlayer = machine.AddComponent<PSpinePlayer>();
        }

        // Input stays blocked for the full length of the "bring_in" clip, as reported by
        // PUtil.GetAnimationLength.
        yield return new WaitForSeconds( PUtil.GetAnimationLength(animator, "bring_in"));

        spinePlayer.PlayLoop("IDLE");
        PUiSuperBlind.ins.DissMiss(gameObject);
    }

    public void DissMiss()
    {
        StartCoroutine(DissMissRoutine());
    }

    IEnumerator DissMissRoutine()
    {
        PUi.ins.PlayAudioUiClose();

        PUi.ins.BackKeyOff(BtnCancel);
        PUi.ins.BackBlindOff(transform);
        PUiSuperBlind.ins.BringIn(gameObject);

        // A short fixed delay under the blind replaces a dismiss animation before the object is
        // hidden.
        yield return new WaitForSeconds(0.1f);

        PUiSuperBlind.ins.DissMiss(gameObject);
        gameObject.SetActive(false);
    }

    public void BtnCancel()
    {
        DissMiss();
    }

    public void BtnGacha()
    {
        // Nothing is spent until the player answers Yes in the message box.
        UiMsg.ins.BringIn(Msg.ASK_GACHA_PLAY, OnResultBtnGacha, EMessageType.YesOrNo);
    }

    public UILabel lbGachaCount;

    void OnResultBtnGacha(ResultBox rbox)
    {
        if (rbox.isSuccess)
            GameCore.ins.Gacha(OnResultGacha);
    }

    void OnResultGacha(ResultBox rbox)
    {
        if (rbox.isSuccess)
        {
            // The count label takes extraInt from the result box, formatted with PUtil.ToMoney.
            lbGachaCount.text = "x " + PUtil.ToMoney(rbox.extraInt);
            StartCoroutine(GachaRoutine());
        }
        else
        {
            UiMsg.ins.BringIn(rbox.msg, null, EMessageType.JustYes);
        }
    }

    public UnityEngine.Animator animBall;

    public AudioClip   clipPieceGet;

    /// <summary>
    /// Sequence: the handle rolls for 1.33 s, then "gacha" plays for 2 s, then the ball appears.
    /// The pickup sound plays 0.5 s into the ball clip, and the wait after it subtracts that 0.5 s.
    /// For example, a 1.5 s "bringin" clip leaves 1.0 s more before the ball hides and the machine
    /// returns to idle.
    /// </summary>
    IEnumerator GachaRoutine()
    {
        PUiSuperBlind.ins.BringIn(gameObject);
        spinePlayer.Play("handle rolling");

        yield return new WaitForSeconds(1.33f);
        spinePlayer.Play("gacha");

        yield return new WaitForSeconds(2f);
        animBall.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        PSoundManager.ins.PlayOneShot(clipPieceGet);
        yield return new WaitForSeconds(PUtil.GetAnimationLength(animBall, "bringin") - 0.5f);

        animBall.gameObject.SetActive(false);

        spinePlayer.PlayLoop("IDLE");
        PUiSuperBlind.ins.DissMiss(gameObject);
    }
    
    public void Dumi()
    {
        
    }

    void UpdateDisplay()
    {
    }
}
