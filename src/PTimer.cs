/*
 * Counts down to an end time on its own GameObject and reports the remaining seconds once per
 * second. After the finish callback it destroys itself. Create builds the object and starts the
 * countdown, and Kill ends it at once.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DateTime = System.DateTime;

public class PTimer : MonoBehaviour
{
    //////////////////////////////////////////////////////////////////////////
    //

    public static PTimer Create(DateTime endTime, Action<double> onChanged, Action onFinished)
    {
        GameObject timerGo = new GameObject("Timer");
        PTimer timer = timerGo.AddComponent<PTimer>();
        timer.CountDown(endTime, onChanged, onFinished);

        return timer;
    }

    //////////////////////////////////////////////////////////////////////////
    //

    public void CountDown(DateTime endTime, Action<double> onChanged, Action onFinished)
    {
        double time = (endTime - PRealDate.Time).TotalSeconds;
        StartCoroutine(CountDownRoutine(time, onChanged, onFinished));
    }

    public void Kill()
    {
        DestroyImmediate(this.gameObject);
    }

    //////////////////////////////////////////////////////////////////////////
    //

    IEnumerator CountDownRoutine(double time, Action<double> onChanged, Action onFinished)
    {
        // A fraction rounds up to a whole tick: 2.5 s left reports 1.5, 0.5, then 0 over three
        // seconds. An end time already past reaches the finish step before Create returns, because
        // a coroutine runs at once up to its first yield.
        while (time > 0)
        {
            yield return new WaitForSeconds(1);
            time--;
            if (time < 0) time = 0;
            PUtil.Toss(onChanged, time);
        }

        PUtil.Toss(onFinished);
        Destroy(this.gameObject);
    }
}
