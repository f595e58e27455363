/*
 * Tweens local scale from start to end over playTime with animEase. Play kills any running tween
 * and snaps to start first, Stop freezes in place, and Complete jumps straight to end.
 */
using UnityEngine;
using DG.Tweening;

public class PAnimScale : PAnim {

	public Vector3 start;
	public Vector3 end;
	public Ease		animEase = Ease.OutQuad;

	Tweener twn = null;
	Transform tn = null;

	void Awake()
	{
		tn = transform;
	}

	public override void Ready()
	{
		tn.localScale = start;
	}

	public override void Play(System.Action onFinish)
	{
		PUtil.KillTween(ref twn);
		Ready();
		twn = tn.DOScale(end, playTime).SetEase(animEase).OnComplete( ()=>{
			PUtil.Toss(onFinish); });
	}

	public override void Stop()
	{
		PUtil.KillTween(ref twn);
	}

	public override void Complete()
	{
		PUtil.KillTween(ref twn);
		tn.localScale = end;
	}
}
