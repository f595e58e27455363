/*
 * Registers a warning panel as a singleton. Awake enables its body and hides the root until
 * something activates it.
 */
using UnityEngine;

public class UiGuestDataWarning : MonoBehaviour {
    public static UiGuestDataWarning Ins {
        get;
        private set;
    }

    public Transform mBody;

    void OnDestroy() {
        if (Ins == this) {
            Ins = null;
        }
    }

    #region MonoBehaviour

    public void Awake() {
        Ins = this;

        mBody.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    #endregion
}
