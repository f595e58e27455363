/*
 * Shows a pickup notice with the collected piece count, plays its animation and sound, and hides
 * the notice after five seconds.
 */
using System.Collections;
using UnityEngine;

public class UiNoticeGet : MonoBehaviour, PAwake {
    public static UiNoticeGet ins { get; private set; }

    public Animator anim;

    public UILabel lbCount;

    public PRepositionChild repositionChild;

    public AudioClip clipGet;

    private void OnDestroy() {
        if (ins == this) {
            ins = null;
        }
    }

    public void PAwake() {
        ins = this;
        gameObject.SetActive(false);
    }

    public void BringIn(BigInt getCount) {
        gameObject.SetActive(true);
        // Stopping the running routine means a new pickup restarts the five-second timer instead
        // of being hidden early by an older one.
        StopAllCoroutines();
        StartCoroutine(BringInRoutine(getCount));
    }

    IEnumerator BringInRoutine(BigInt getCount) {
        lbCount.text = string.Format(Msg.GET_PIECE_X, getCount.ToString());

        anim.SetTrigger("getitem");
        float length = PUtil.GetAnimationLength(anim, "getitem");

        PSoundManager.ins.PlayOneShot(clipGet);

        // The hide delay is a fixed five seconds, apart from the animation length read above.
        yield return new WaitForSeconds(5f);

        gameObject.SetActive(false);
    }
}
