/*
 * Shows a stage title banner. Its routines are meant to be yielded by a caller: BringInRoutine
 * opens the banner and waits for the length of its play clip, and DissMissRoutine plays the exit
 * clip and then hides the banner. SetStageName looks up the localized name for the stage tied to a
 * monster index.
 */
using System.Collections;
using UnityEngine;

public class UiNewStage : MonoBehaviour, PAwake {
    public static UiNewStage ins { get; private set; }

    public UILabel lbText;
    public Animator animator;

    public void PAwake() {
        ins = this;

        gameObject.SetActive(false);
    }

    private void OnDestroy() {
        ins = null;
    }

    public void SetStageName(int monsterIndex) {
        // Looks up the monster's clear entry for its name code, then turns that code into
        // localized text.
        lbText.text = DicLng.Data(DicClear.Data(monsterIndex).stageNameCode);
    }

    public IEnumerator BringInRoutine() {
        gameObject.SetActive(true);

        animator.SetTrigger("in");

        // The wait uses the length of the clip named "newstage_play", not the trigger name.
        float length = PUtil.GetAnimationLength(animator, "newstage_play");

        yield return new WaitForSeconds(length);
    }

    bool AnimatorIsPlaying() {
        return animator.GetCurrentAnimatorStateInfo(0).length > animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

    public IEnumerator DissMissRoutine() {
        animator.SetTrigger("out");

        float length = PUtil.GetAnimationLength(animator, "newstage_out");

        yield return new WaitForSeconds(length);

        // Hidden only after the exit clip's length has passed, so the animation is not cut off.
        gameObject.SetActive(false);
    }
}
