/*
 * Runs a per-GameObject countdown to endTime and writes minutes and seconds into the UILabel on
 * that same object once per second. Active adds the component if it is missing and restarts the
 * coroutine, so a new call replaces the running countdown. InActive stops it without calling
 * onFinish.
 */
using UnityEngine;
using System.Collections;

using System;

public class PRemainTime : MonoBehaviour {
	public float remainTime;
	public float remainPserent;

	public static void InActive(GameObject go)
	{
		PRemainTime rt = go.GetComponent<PRemainTime>();
		if(rt == null)
			return;
		rt.StopTimer();
	}

	public void StopTimer()
	{
		StopAllCoroutines();
	}

	public static void Active(GameObject go, DateTime endTime, System.Action<PRemainTime> onUpdate, System.Action onFinish)
	{
		PRemainTime rt = go.GetComponent<PRemainTime>();
		if(rt == null) 
			rt = go.AddComponent<PRemainTime>();
		rt.ActiveTimer(go, endTime, onUpdate, onFinish);
	}

	void ActiveTimer(GameObject go, DateTime endTime, System.Action<PRemainTime> onUpdate, System.Action onFinish)
	{
		StopAllCoroutines();
		StartCoroutine(ActiveTimerRoutine(go, endTime, onUpdate, onFinish));
	}

	IEnumerator ActiveTimerRoutine(GameObject go, DateTime endTime, System.Action<PRemainTime> onUpdate, System.Action onFinish)
	{
		var lb = go.GetComponent<UILabel>();
		// Without a UILabel the countdown ends at once and no callback runs.
		if(lb == null)
			yield break;

		float total_seconds = (float)(endTime - PRealDate.Time).TotalSeconds;
		while(true) {
			TimeSpan ts = endTime - PRealDate.Time;
			remainTime = (float)ts.TotalSeconds;
			// Share of the initial span that is left: for an end 120 seconds away it reads 1, and
			// 0.5 after 60 seconds.
			remainPserent = remainTime / total_seconds;
			if(ts.TotalSeconds <= 0) {
				break;
			}
			lb.text = PUtil.TimeMinSec( ts);
			if(onUpdate != null) 
				onUpdate(this);

			yield return new WaitForSeconds(1.0f);
		}
		if(onUpdate != null) 
			onUpdate(this);

		PUtil.Toss(onFinish);
	}
}
