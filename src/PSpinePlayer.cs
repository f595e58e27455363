/*
 * Wraps the first SkeletonAnimation among its children to play named animations once, looped, or
 * once and then chained into a looping follow-up. The chain is held in mHaveNext,
 * mNextAnimationName and mNextLoop and applied from the Spine Complete event. Play and PlayLoop
 * clear the chain, cancel a pending freeze and set timeScale back to 1.
 */
using System.Collections;
using UnityEngine;

using Spine;
using Spine.Unity;

public class PSpinePlayer : MonoBehaviour {

	SkeletonAnimation mSkeletonAnimation;

	bool		mHaveNext			= false;
	bool		mCompleteEvent			= false;
	string 		mNextAnimationName;
	bool		mNextLoop;

	void Awake()
	{
		mSkeletonAnimation	= GetComponentInChildren<SkeletonAnimation>();
		// Subscribed once here, so every later completion goes through OnPlayNextAnimation.
		mSkeletonAnimation.AnimationState.Complete				+= OnPlayNextAnimation;
	}

				// PlayStop - Pause와 동일하다
	public void PlayStop(string animName, float delay)
	{
		mHaveNext							= false;
		mSkeletonAnimation.loop					= false;
		mSkeletonAnimation.AnimationName			= animName;
		StartCoroutine(DelayTimeScaleZero(delay));
	}

	IEnumerator DelayTimeScaleZero(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Freezes the skeleton after delay; Play and PlayLoop stop this wait and set timeScale back.
		mSkeletonAnimation.timeScale				= 0f;
	}

	public void Play(string animName)
	{
		if(mSkeletonAnimation == null)
			return;
		StopAllCoroutines();
		mSkeletonAnimation.timeScale			= 1f;
		mHaveNext					= false;
		mSkeletonAnimation.loop				= false;
		mSkeletonAnimation.AnimationName		= animName;
	}

	public void PlayLoop(string animName)
	{
		if(mSkeletonAnimation == null)
			return;
		StopAllCoroutines();
		mSkeletonAnimation.timeScale			= 1f;
		mHaveNext					= false;
		mSkeletonAnimation.loop				= true;
		mSkeletonAnimation.AnimationName		= animName;
	}

	public void PlayLoop(string animName, string animAfter)
	{
		if(mSkeletonAnimation == null)
			return;
		StopAllCoroutines();
		mSkeletonAnimation.timeScale			= 1f;
		mNextAnimationName				= animAfter;
		mNextLoop					= true;
		// The first animation plays once; when it completes, OnPlayNextAnimation switches to
		// animAfter with looping on.
		mHaveNext					= true;
		mSkeletonAnimation.loop	= false;
		mSkeletonAnimation.AnimationName	= animName;
	}

	private void OnPlayNextAnimation(TrackEntry entry)
	{
		// When no chain is set, completions are ignored.
		if(mHaveNext) {
			mSkeletonAnimation.loop	= mNextLoop;
			mSkeletonAnimation.AnimationName = mNextAnimationName;
		}
	}
}
