/*
 * The homing skill's visual object: it hides itself in Awake, and Homming shows and hides it
 * through Active and InActive.
 */
using UnityEngine;

public class HommingEffect : MonoBehaviour {
    #region singleton

    public static HommingEffect ins {
        get;
        private set;
    }

    void Awake() {
        ins = this;
        gameObject.SetActive(false);
    }

    void OnDestroy() {
        if (ins == this) {
            ins = null;
        }
    }

    #endregion

    public void Active() {
        gameObject.SetActive(true);
    }

    public void InActive() {
        gameObject.SetActive(false);
    }
}
