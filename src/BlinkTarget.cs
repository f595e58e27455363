/*
 * Blinks uiAnimatedAlpha forever. Each cycle activates it, fades alpha from 0 to 1 over inTime,
 * holds for showTime, fades back over outTime and optionally waits hideTime. That sequence runs
 * twice, then the object is deactivated for intervalTime. Start runs the loop only when
 * uiAnimatedAlpha is set.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class BlinkTarget : MonoBehaviour
{
    public float intervalTime;
    public float inTime;
    public float showTime;
    public float outTime;
    public float hideTime;
    public bool startWithIntervalTime;
    public AnimatedAlpha uiAnimatedAlpha;

    private void Start()
    {
        if (uiAnimatedAlpha != null)
            StartCoroutine(BlinkUiAnimatedAlphaRoutine());
    }

    private IEnumerator BlinkUiAnimatedAlphaRoutine()
    {
        if (startWithIntervalTime)
        {
            uiAnimatedAlpha.gameObject.SetActive(false);
            yield return new WaitForSeconds(intervalTime);
        }

        while (true)
        {
            uiAnimatedAlpha.gameObject.SetActive(true);
            var seq = DOTween.Sequence().SetAutoKill(true);
            seq.Append(DOVirtual.Float(0, 1, inTime, OnUiAlphaChange).SetEase(Ease.Linear));
            seq.AppendInterval(showTime);
            seq.Append(DOVirtual.Float(1, 0, outTime, OnUiAlphaChange).SetEase(Ease.Linear));
            if (hideTime > 0)
            {
                seq.AppendInterval(hideTime);
            }
            // With inTime 0.2, showTime 0.5, outTime 0.2 and hideTime 0.1, the two loops keep it
            // visible for 2 seconds.
            seq.SetLoops(2);
            seq.Play();
            yield return seq.WaitForCompletion();
            uiAnimatedAlpha.gameObject.SetActive(false);
            yield return new WaitForSeconds(intervalTime);
        }
    }

    private void OnUiAlphaChange(float alpha)
    {
        uiAnimatedAlpha.alpha = alpha;
    }
}
