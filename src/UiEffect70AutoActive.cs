/*
 * Plays a one-shot effect when auto spin is switched on and hides itself once its animation has
 * run. PAwake hides the object and caches the Animator under the Anim child.
 */
using System.Collections;

using UnityEngine;

/**
 * @brief Spin 돌리기 자동 버튼 활성화 할때 나타나는 이펙트 UI
 *
 */
public class UiEffect70AutoActive : MonoBehaviour, PAwake
{
    public static UiEffect70AutoActive ins { get; private set; }
    Animator mAnimator;
    public void PAwake()
    {
        ins = this;

        gameObject.SetActive(false);

        mAnimator = transform.Find("Anim").GetComponent<Animator>();
    }

    void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    public void BringIn()
    {
        gameObject.SetActive(true);
        // Stopping earlier routines makes a repeated BringIn restart the hide timer, so an older
        // timer cannot hide the new effect early.
        StopAllCoroutines();
        StartCoroutine(BringInRoutine());
    }

    IEnumerator BringInRoutine()
    {
        // Waits the length of the effect_play clip in scaled time.
        yield return new WaitForSeconds(PUtil.GetAnimationLength(mAnimator, "effect_play"));
        gameObject.SetActive(false);
    }
}
