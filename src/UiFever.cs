/*
 * Fever panel that tracks FeverManager with a character animation, a message animation and a fill
 * gauge. It switches character variants while auto spin is active. BringIn activates the panel,
 * subscribes to FeverManager's state and amount events and AutoSpin70's stage event, and redraws
 * everything. DissMiss unsubscribes and hides it, and OnDestroy unsubscribes too. mSelectedMan
 * points at whichever of the two character Animations is shown. lastestManAnimationName keeps the
 * clip last requested, so a variant swap can resume it.
 */
using DG.Tweening;
using UnityEngine;

public class UiFever : MonoBehaviour, PAwake
{
    public static UiFever ins { get; private set; }

    public Animation animManAuto;
    public Animation animMan;
    public Animation animMsg;
    Animation mSelectedMan;

    /// <summary>
    /// Keeps AddEvent from subscribing twice and RevEvent from removing handlers that were never
    /// added.
    /// </summary>
    bool mEventRegistered;

    public UISprite stGauge;
    public UILabel lbGauge;

    public string lastestManAnimationName = string.Empty;

    private void OnDestroy()
    {
        if (ins == this)
            ins = null;
        RevEvent();
    }

    public void PAwake()
    {
        ins = this;
        gameObject.SetActive(false);
        InitMan();
    }

    public void PStart()
    {

    }

    public void BringIn()
    {
        gameObject.SetActive(true);
        AddEvent();
        UpdateDisplay_Init();
    }

    public void DissMiss()
    {
        RevEvent();
        gameObject.SetActive(false);
    }

    void SetManAnimation(string animName)
    {
        lastestManAnimationName = animName;
        mSelectedMan.Play(animName);
    }

    /// <summary>
    /// Replays the remembered clip on the currently selected character, after SettingMan may have
    /// swapped it.
    /// </summary>
    void RestartManAnimation()
    {
        mSelectedMan.Play(lastestManAnimationName);
    }


    void InitMan()
    {
        animManAuto.gameObject.SetActive(false);
        animMan.gameObject.SetActive(true);

        mSelectedMan = animMan;
    }

    /// <summary>
    /// Swaps only when the wanted variant is inactive, so an unchanged auto-spin state leaves the
    /// running animation alone.
    /// </summary>
    void SettingMan()
    {
        if (AutoSpin70.ins.active)
        {
            if (!animManAuto.gameObject.activeSelf)
            {
                animManAuto.gameObject.SetActive(true);
                animMan.gameObject.SetActive(false);
                mSelectedMan = animManAuto;
            }
        }
        else
        {
            if (!animMan.gameObject.activeSelf)
            {
                animMan.gameObject.SetActive(true);
                animManAuto.gameObject.SetActive(false);

                mSelectedMan = animMan;
            }
        }
    }

    void ChangedMan()
    {
        SettingMan();
        RestartManAnimation();

    }
    /// <summary>
    /// Only the Fever and Normal states change the animations; any other state leaves them as they
    /// are.
    /// </summary>
    void UpdateDisplay()
    {
        if (FeverManager.ins.feverState == FeverManager.FeverState.Fever)
        {
            SetManAnimation("man_fire");
            animMsg.Play("msg_fever");
        }
        else if (FeverManager.ins.feverState == FeverManager.FeverState.Normal)
        {
            SetManAnimation("man_normal");
            animMsg.Play("msg_fever_out");
        }
    }

    void UpdateDisplay_Init()
    {


        SettingMan();

        // Starts from the normal pose and the init message, then switches to the fever look if a
        // fever is already running.
        SetManAnimation("man_normal");
        animMsg.Play("msg_init");
        if (FeverManager.ins.isFever) UpdateDisplay();

        // The gauge shows the current amount on every BringIn.
        SetGauge(FeverManager.ins.feverAmount);
    }

    public void AddEvent()
    {
        if (!mEventRegistered)
        {
            mEventRegistered = true;
            FeverManager.ins.onChangedState += OnChangedState;
            FeverManager.ins.onChangedFeverAmount += OnChangedFeverAmount;
            AutoSpin70.ins.onChangedStage += OnChangedAutospin70;
        }
    }

    public void RevEvent()
    {
        if (mEventRegistered)
        {
            mEventRegistered = false;
            // Each manager is checked for null separately, so the other's handlers are still
            // removed when one is already gone.
            if (FeverManager.ins != null)
            {
                FeverManager.ins.onChangedState -= OnChangedState;
                FeverManager.ins.onChangedFeverAmount -= OnChangedFeverAmount;
            }
            if (AutoSpin70.ins != null)
            {
                AutoSpin70.ins.onChangedStage -= OnChangedAutospin70;
            }
        }
    }

    void OnChangedState()
    {
        UpdateDisplay();
    }

    void OnChangedFeverAmount()
    {
        SetGauge(FeverManager.ins.feverAmount);
    }

    void OnChangedAutospin70()
    {
        ChangedMan();
    }
    void SetGauge(float v)
    {
        stGauge.fillAmount = v;
        // The value is a 0–1 fraction: 0.456 fills 45.6% of the sprite and the label reads 46%.
        lbGauge.text = (v * 100).ToString("0") + "%";
    }


    public void BtnCallDescPanel()
    {
        UiFeverDesc.ins.BringIn();
    }
}
