/*
 * Popup that asks whether to keep guest or cloud data, showing the level of each. BringIn stores
 * the callback and shows the popup. Each button records its choice and dismisses the popup, which
 * hides it and passes the choice to the callback.
 */
using UnityEngine;
using System;

public class UiAskResolveDataConflict : MonoBehaviour {
    public Transform mBody;
    public UILabel mLbDesc;
    public UILabel mLbGuest;
    public UILabel mLbCloud;
    #region static

    public static UiAskResolveDataConflict Ins {
        get;
        private set;
    }

    void OnDestroy() {
        if (Ins == this) {
            Ins = null;
        }
    }
    #endregion
    #region MonoBehaviour

    /// <summary>
    /// The body is enabled while the root is hidden, so BringIn only has to activate the root.
    /// </summary>
    public void Awake() {
        Ins = this;
        mBody.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    #endregion

    public void SetGuest(int level, TimeSpan sp) {
        mLbGuest.text = string.Format(Msg.GUEST_DATA_X_X, level);
    }

    public void SetCloud(int level, TimeSpan sp) {
        mLbCloud.text = string.Format(Msg.CLOUD_DATA_X_X, level);
    }

    //선택된것 : 
    LoginMode mSelectedLoginMode;

    public void BtnUseGuestData() {

        mSelectedLoginMode = LoginMode.GUEST;
        PUi.ins.PlayAudioClick();
        DissMiss();
    }

    /// <summary>
    /// The cloud choice is reported as Google Play, which GmChangeAccount handles by reloading the
    /// Title scene.
    /// </summary>
    public void BtnUseCloudData() {
        mSelectedLoginMode = LoginMode.GOOGLE_PLAY;
        PUi.ins.PlayAudioClick();
        DissMiss();
    }

    System.Action<LoginMode> mOnSelected;

    public void BringIn(System.Action<LoginMode> onSelected) {
        mOnSelected = onSelected;
        UpdateDisplay();
        gameObject.SetActive(true);
        PUi.ins.BackBlindOn(transform);
    }

    /// <summary>
    /// The callback runs after the popup is hidden, with the most recently chosen mode.
    /// </summary>
    void DissMiss() {
        PUi.ins.BackBlindOff(transform);
        gameObject.SetActive(false);
        if (mOnSelected != null) {
            mOnSelected(mSelectedLoginMode);
        }
    }

    void UpdateDisplay() {
        mLbDesc.text = Msg.GUEST_CLOUD_CONFLICTS_DESC;
    }
}
