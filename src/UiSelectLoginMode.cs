/*
 * Lets the player choose a login mode and reports it to a callback. BringIn stores the callback
 * and shows the panel, and each button records its mode in mSelectedMode. DissMiss hides the
 * panel, then passes that mode to the callback.
 */
using UnityEngine;

public class UiSelectLoginMode : MonoBehaviour
{
    public Transform mBody;
    System.Action<LoginMode> mOnSelected;

    public LoginMode mSelectedMode;
    public static UiSelectLoginMode Ins { get; private set; }
    public UILabel mLbGuestLogin;
    public UILabel mLbSocialLogin;

    private void OnDestroy()
    {
        if (Ins == this)
            Ins = null;
    }

    /// <summary>
    /// mBody is switched on while the root is switched off, so the whole panel appears once BringIn
    /// activates the root.
    /// </summary>
    public void Awake()
    {
        Ins = this;
        mBody.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }

   
    public void BringIn(System.Action<LoginMode> onSelected)
    {
        mOnSelected = onSelected;
        // Labels are refreshed on every BringIn, so they use the current Msg text.
        UpdateDisplay();
        this.gameObject.SetActive(true);
    }

    void UpdateDisplay()
    {
        mLbGuestLogin.text = Msg.GUEST_LOGIN;
        mLbSocialLogin.text = Msg.GOOGLE_PLAY_LOGIN;
    }

    void DissMiss()
    {
        this.gameObject.SetActive(false);
        TossSelected();
    }

    /// <summary>
    /// A null callback means the choice is recorded but nothing is notified.
    /// </summary>
    void TossSelected()
    {
        if(mOnSelected != null)
        {
            mOnSelected(mSelectedMode);
        }
    }

    public void BtnSelected_Guest()
    {
        mSelectedMode = LoginMode.GUEST;
        PUi.ins.PlayAudioClick();

        DissMiss();
    }

    public void BtnSelected_GooglePlay()
    {
        mSelectedMode = LoginMode.GOOGLE_PLAY;
        PUi.ins.PlayAudioClick();

        DissMiss();
    }

    public void BtnSelected_GameCenter()
    {
        mSelectedMode = LoginMode.GAME_CENTER;
        PUi.ins.PlayAudioClick();

        DissMiss();
    }

}
