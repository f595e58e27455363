/*
 * A blind that fades in over 0.3 s while tnSpinner drops from y 740 to the center, and fades out
 * before deactivating itself. ins is set only when PAwake runs, for example from
 * PUtil.ManualAwake, which also hides the object. animating stays true from the start of either
 * animation until its OnComplete, and BringInRoutine waits on that. Each new animation kills the
 * previous sequence first.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

/// <summary>
/// 페이드 인-아웃으로 씬전환이 일어나는 블라인드
/// 인터넷 연결 상태나 로딩 진행 상황을 표시함
/// </summary>
public class UiSceneBlind : MonoBehaviour, PAwake
{
    public static UiSceneBlind ins { get; private set; }

    public bool animating;

    public Transform tnSpinner;
    public AnimatedAlpha animAlpha;
    private Sequence mSeq;

    private void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    public void PAwake()
    {
        ins = this;
        gameObject.SetActive(false);
    }

    public void PStart()
    {
    }

    /// <summary>
    /// 애니메이션 없이 커튼 호출
    /// </summary>
    public void BringInNow()
    {
        // Killing mSeq first keeps a running fade-out's OnComplete from hiding the blind right
        // after it is shown.
        PUtil.KillSeq(ref mSeq);
        gameObject.SetActive(true);
        animAlpha.alpha = 1;
        tnSpinner.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 코루틴은 애니메이션을 기다림
    /// </summary>
    public IEnumerator BringInRoutine()
    {
        gameObject.SetActive(true);
        BringInAnimation();
        // WaitWhile checks once per frame, so the routine resumes on the first frame after
        // OnEndAnimation clears animating.
        yield return new WaitWhile(() => animating);
    }

    public void BringIn()
    {
        gameObject.SetActive(true);
        BringInAnimation();
    }

    private void BringInAnimation()
    {
        PUtil.KillSeq(ref mSeq);
        tnSpinner.localPosition = new Vector3(0, 740, 0);
        animAlpha.alpha = 0;
        mSeq = DOTween.Sequence().OnComplete(OnEndAnimation);
        animating = true;
        mSeq.Append(DOVirtual.Float(0, 1, 0.3f, OnChangedAlpha));
        // Insert at time 0 runs the spinner drop alongside the fade, not after it, and OutBack
        // overshoots slightly before settling.
        mSeq.Insert(0, tnSpinner.DOLocalMove(Vector3.zero, 0.3f).SetRelative(false).SetEase(Ease.OutBack));
    }

    /// <summary>
    /// 페이드 아웃
    /// </summary>
    public void DissMiss()
    {
        PUtil.KillSeq(ref mSeq);
        animating = true;
        mSeq = DOTween.Sequence().OnComplete(OnEndDissMiss);
        mSeq.Append(DOVirtual.Float(1, 0, 0.3f, OnChangedAlpha));
    }

    private void OnEndAnimation()
    {
        animating = false;
    }

    private void OnEndDissMiss()
    {
        animating = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 페이드 인-아웃시 애니메이션 값 적용
    /// </summary>
    private void OnChangedAlpha(float alpha)
    {
        animAlpha.alpha = alpha;
    }
}
