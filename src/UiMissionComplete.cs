/*
 * Plays a short completion banner each time an achievement completes. Init subscribes to
 * Archivement.ins.onComplete, and OnDestroy unsubscribes and clears the static instance. The
 * banner hides itself once its "in" animation has run for its length.
 */
using System.Collections;

using UnityEngine;

public class UiMissionComplete : MonoBehaviour, PAwake {
    public Animator anim;
    public static UiMissionComplete ins { get; private set; }

    private void OnDestroy() {
        if (Archivement.ins != null) {
            Archivement.ins.onComplete -= OnAchievementComplete;
        }
        if (ins == this) {
            ins = null;
        }
    }

    public void PAwake() {
        ins = this;
        gameObject.SetActive(false);
    }

    public void PStart() {
    }

    public void Init() {
        // Must run after Archivement.ins exists; each call adds another subscription.
        Archivement.ins.onComplete += OnAchievementComplete;
    }

    private void OnAchievementComplete(int index) {
        BringIn();
    }

    public void BringIn() {
        gameObject.SetActive(true);
        // Stopping the earlier routine lets a new completion restart the banner, so an older timer
        // cannot hide it early.
        StopAllCoroutines();
        StartCoroutine(BringInRoutine());
    }

    IEnumerator BringInRoutine() {
        anim.SetTrigger("in");
        yield return new WaitForSeconds(
            PUtil.GetAnimationLength(anim, "in"));

        this.gameObject.SetActive(false);
    }
}
