/*
 * Runs a callback after a span of real time, measured by Time.realtimeSinceStartup, which ignores
 * timeScale. Each alarm lives on its own GameObject under a shared holder that SetRealAlarm
 * creates on demand. When the wait ends, onAlarm runs and the object destroys itself. Kill cancels
 * without the callback, Finish fires it early, and PlusHour moves the deadline later.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 실제 시간으로 진행함
/// </summary>
public class PAlarm : MonoBehaviour
{
    public static Transform holder;
    public float alarmTime;
    public float endTime;
    public System.Action onAlarm;

    /// <summary>
    /// totalSeconds 이후 onAlarm 액션 실행
    /// </summary>
    public static PAlarm SetRealAlarm(string name, double totalSeconds, System.Action onAlarm)
    {
        ReadyHolder();
        var go = new GameObject("Alarm");
        go.transform.SetParent(holder);
        var alarm = go.AddComponent<PAlarm>();
        alarm.StartRealAlarm(name, totalSeconds, onAlarm);
        return alarm;
    }

    public static void ReadyHolder()
    {
        if (holder == null)
        {
            var go = new GameObject("PAlarm");
            holder = go.transform;
        }
    }

    public float progress => 1 - remain;

    /// <summary>
    /// Fraction of the span still left, clamped to 0..1: with 30 s of 120 remaining it gives 0.25,
    /// so progress is 0.75.
    /// </summary>
    public float remain => Mathf.Clamp01((endTime - Time.realtimeSinceStartup) / alarmTime);

    public float remainTime
    {
        get
        {
            var time = endTime - Time.realtimeSinceStartup;
            if (time < 0)
                return 0;
            return time;
        }
    }

    /// <summary>
    /// 알람 발생 시간을 몇시간 연장함 (마이너스 지원안함)
    /// </summary>
    public void PlusHour(int hour)
    {
        var sec = hour * 60f * 60f;
        alarmTime += sec;
        endTime += sec;
        // The running wait was sized from the old endTime, so it is stopped and a new one waits
        // out the extended remainder.
        StopAllCoroutines();
        StartCoroutine(RealAlarmRoutine());
    }

    public void StartRealAlarm(string name, double totalSeconds, System.Action onAlarm)
    {
        this.name = name;
        alarmTime = (float)totalSeconds;
        endTime = alarmTime + Time.realtimeSinceStartup;
        this.onAlarm = onAlarm;
        StartCoroutine(RealAlarmRoutine());
    }

    private IEnumerator RealAlarmRoutine()
    {
        yield return new WaitForSecondsRealtime(endTime - Time.realtimeSinceStartup);
        PUtil.Toss(onAlarm);
        Destroy(gameObject);
    }

    public void Kill()
    {
        StopAllCoroutines();
        Destroy(gameObject);
    }

    public void Finish()
    {
        StopAllCoroutines();
        PUtil.Toss(onAlarm);
        Destroy(gameObject);
    }
}
