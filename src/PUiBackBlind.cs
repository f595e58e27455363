/*
 * Fades the assigned AnimatedAlpha in or out over 0.3 seconds and passes touches on to onTouch.
 * Each fade kills the running one first. Fading in restarts from 0 and fading out starts from 1,
 * whatever the current alpha.
 */
using UnityEngine;
using DG.Tweening;

public class PUiBackBlind : MonoBehaviour {
	
	public System.Action	onTouch;

	Tweener mTwn;

	public AnimatedAlpha mAnimAlpha; 

	void Awake()
	{
	}

	public void BtnTouch()
	{
		PUtil.Toss(onTouch);
	}

	public void Active(bool active)
	{
		if(active) {
			AlphaInAnimation();
		} else {
			AlphaOutAnimation();
		}
	}

	void AlphaInAnimation()
	{
		PUtil.KillTween(ref mTwn);

		mAnimAlpha.alpha			= 0;
		mTwn				= DOVirtual.Float(0,1, 0.3f, OnChangedAlpha);
	}

	void AlphaOutAnimation()
	{
		PUtil.KillTween(ref mTwn);
		mTwn				= DOVirtual.Float(1,0, 0.3f, OnChangedAlpha);
	}

    //AlphaChanging(반복)
    void OnChangedAlpha(float alpha)
	{
		mAnimAlpha.alpha	= alpha;
	}

}
