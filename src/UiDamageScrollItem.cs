/*
 * Drives one floating damage label. Play styles it, puts it above earlier labels, and runs a tween
 * that rises 134 units over 1.5 seconds while fading out. It then calls the finish callback so the
 * pool can take it back. WeakAlpha dims the label when a newer one appears.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class UiDamageScrollItem : MonoBehaviour
{
    /// <summary>
    /// Static, so each label gets a higher depth than the one before and newer numbers draw on top.
    /// </summary>
    static int depth = 100;

    public UILabel lbDamage;
    public AnimatedAlpha animAlpha;

    Sequence mSeq;
    Action<UiDamageScrollItem> mOnFinish;

    float mAlphaFactor = 1f;

    public void Play(DamageInfo damageInfo, Color colorTop, Color colorBottom, int fontSize, Action<UiDamageScrollItem> onFinish)
    {
        lbDamage.fontSize = fontSize;
        lbDamage.gradientTop = colorTop;
        lbDamage.gradientBottom = colorBottom;
        mOnFinish = onFinish;

        lbDamage.text = damageInfo.dmg.ToGameDisplay();

        lbDamage.depth = depth;
        ++depth;
        // Incrementing past int.MaxValue wraps to int.MinValue in unchecked arithmetic, and the
        // counter then restarts at 100.
        if (depth == int.MinValue)
            depth = 100;
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        animAlpha.alpha = 1f;
        mAlphaFactor = 1f;
        // Any sequence still running on this item is killed, so only the new one drives position
        // and alpha.
        PUtil.KillSeq(ref mSeq);
        mSeq = DOTween.Sequence();
        mSeq.Append(transform.DOLocalMoveY(134f, 1.5f).SetEase(Ease.Linear));
        // The fade starts at 0.3 s and lasts 1.2 s, so it ends together with the 1.5 s rise.
        mSeq.Insert(0.3f, DOVirtual.Float(1f, 0f, 1.2f, OnChangedAlpha));
        mSeq.AppendCallback(OnFinishedAnim);
    }

    public void OnChangedAlpha(float a)
    {
        // The factor scales the whole fade. Once WeakAlpha has run, the label never goes above
        // 40% until Play shows it again.
        animAlpha.alpha = mAlphaFactor * a;
    }

    void OnFinishedAnim()
    {
        if (mOnFinish != null)
            mOnFinish(this);
    }

    /// <summary>
    /// Dims the current alpha at once and sets the factor so the remaining fade frames stay scaled.
    /// Play resets the factor to 1.
    /// </summary>
    public void WeakAlpha()
    {
        mAlphaFactor = 0.4f;
        animAlpha.alpha *= mAlphaFactor;
    }
}
