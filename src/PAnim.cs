/*
 * Defines a ready/play/stop/complete animation contract and one version of it that tweens an
 * AnimatedAlpha value from startAlpha to endAlpha over playTime with DOTween. Play kills any
 * running tween and resets to startAlpha first, so repeated calls restart the fade rather than
 * stacking tweens.
 */
using UnityEngine;
using DG.Tweening;
using System;

public abstract class PAnim : MonoBehaviour {

	public PAnimGroup animGroup = PAnimGroup.GroupBringIn;
	public float playTime = 0.3f;

	public abstract void Ready();

	public abstract void Play(Action onFinish);

	public abstract void Stop();

	public abstract void Complete();

}

public class PAnimAlphaUi : PAnim {

	public Ease animEase = Ease.OutQuad;
	public float startAlpha;
	public float endAlpha;

	private Tweener mTwn;
	private AnimatedAlpha mAnimAlpha;

	void Awake () {
		if (mAnimAlpha == null) {
			// Reuses an existing AnimatedAlpha or adds one, so Ready, Play and Complete have a
			// target once Awake has run.
			mAnimAlpha = GetComponent<AnimatedAlpha>();
			if(mAnimAlpha == null){
				mAnimAlpha = gameObject.AddComponent<AnimatedAlpha>();
			}
		}
	}

	public override void Ready ()
	{
		mAnimAlpha.alpha = startAlpha;
	}

	public override void Play (Action onFinish)
	{
		PUtil.KillTween (ref mTwn);
		this.Ready ();

		// Each tween step writes the interpolated value to AnimatedAlpha, and onFinish is checked
		// because it may be null.
		mTwn = DOVirtual.Float (startAlpha, endAlpha, playTime, (float alpha) => {
			this.OnChangedAlpha(alpha);
		}).OnComplete (() => {
			if (onFinish != null) {
				onFinish();
			}
		});
	}

	public override void Stop ()
	{
		PUtil.KillTween (ref mTwn);
	}

	public override void Complete ()
	{
		PUtil.KillTween (ref mTwn);
		mAnimAlpha.alpha = endAlpha;
	}

	private void OnChangedAlpha (float alpha)
	{
		mAnimAlpha.alpha = alpha;
	}
}
