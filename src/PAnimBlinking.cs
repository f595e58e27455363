/*
 * Drives an AnimatedAlpha on this GameObject as a PAnim, adding one in Awake if it is missing.
 * Play restarts from alpha 0 and yoyos 0 to 1 to 0 every playTime until Stop freezes it or
 * Complete sets alpha to 1.
 */
using UnityEngine;
using DG.Tweening;

public class PAnimBlinking : PAnim
{
	Tweener twn = null;

	AnimatedAlpha anim_alpha;

	void Awake()
	{
		if(anim_alpha == null) {
			anim_alpha = GetComponent<AnimatedAlpha>();
			if(anim_alpha == null) {
				anim_alpha = gameObject.AddComponent<AnimatedAlpha>();
			}
		}
	}

	//////////////////////////////////////////////////////
	// PAnim behaviour

	public override void Ready()
	{
		anim_alpha.alpha = 0;
	}

	public override void Play(System.Action onFinish)
	{
		PUtil.KillTween(ref twn);
		Ready();
		twn = DOVirtual.Float(0,1,playTime, OnChangedAlpha).SetLoops(-1, LoopType.Yoyo);
	}

	public override void Stop()
	{
		PUtil.KillTween(ref twn);
	}

	public override void Complete()
	{
		PUtil.KillTween(ref twn);
		anim_alpha.alpha = 1f;
	}

	void OnChangedAlpha(float alpha)
	{	
		anim_alpha.alpha = alpha;
	}
}
