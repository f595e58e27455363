/*
 * Collects the PAnim components found under this object at Awake and drives them by PAnimGroup.
 * Each call affects only the anims whose animGroup matches, except Stop, which hits every anim.
 * Play starts the matching anims together and reports the finish through its own coroutine, not
 * through their callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PAnimPlayer : MonoBehaviour {

	List<PAnim> 	anims = new List<PAnim>();	

	float best_play_time = 0f;
	PAnim best_play_time_animation;

	void Awake () {		
		PAnim[] _anims = transform.GetComponentsInChildren<PAnim>();
		best_play_time = 0f;
		foreach(PAnim a in _anims) {
			if(a != this) {
				anims.Add(a);
				if(a.playTime > best_play_time) {
					best_play_time = a.playTime;
					best_play_time_animation = a;
				}
			}
		}
	}

	public void Ready(PAnimGroup group)
	{
		foreach(PAnim a in anims) {
			if(a.animGroup == group)
				a.Ready();
		}
	}

	/// <summary>
	/// Returns the longest playTime in the group, or 0 when no anim matches.
	/// </summary>
	public float PlayTime(PAnimGroup animGroup)
	{
		float best = 0;
		foreach(PAnim a in anims) {
			if(a.animGroup == animGroup) {
				if(a.playTime > best)
					best = a.playTime;
			}
		}
		return best;
	}

	public void Play(PAnimGroup group, System.Action onFinish = null)
	{
		StartCoroutine(PlayRoutine(group, onFinish));		
	}

	IEnumerator PlayRoutine(PAnimGroup group, System.Action onFinish)
	{
		float best_time = 0;
		foreach(PAnim a in anims) {
			if(a.animGroup == group) {
				if(a.playTime > best_time)
					best_time = a.playTime;
				a.Play(null);
			}
		}
		// Waits for the longest anim: playTimes of 0.3 and 0.5 give onFinish after 0.5 seconds,
		// and with no match the wait is zero.
		yield return new WaitForSeconds(best_time);
		PUtil.Toss(onFinish);
	}

	/// <summary>
	/// Stops every anim regardless of group, and any Play still waiting to call its onFinish.
	/// </summary>
	public void Stop()
	{
		StopAllCoroutines();
		foreach(PAnim a in anims) {
			a.Stop();
		}
	}

	public void Complete(PAnimGroup group)
	{
		foreach(PAnim a in anims) {
			if(a.animGroup == group)
				a.Complete();
		}
	}
}
