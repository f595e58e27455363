/*
 * Runs a timed mode whose end time is saved as an invariant-culture string; Init restores it,
 * defaulting to one hour in the past so the mode starts inactive. While active, a coroutine
 * refreshes remainTime and the UiBreakPingPong display once a second, then switches the UI back to
 * buy mode after the end time passes. Active(hour) extends a running period instead of starting a
 * second coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class BreakPingPongStick : MonoBehaviour {
    public static BreakPingPongStick ins { get; private set; }
    void Awake()
    {
        ins = this;
    }
    void OnDestroy()
    {
        ins = null;
    }

    public bool isActive;
    public DateTime mEndTime;
    public TimeSpan remainTime;
    bool canReActive
    {
        get
        {
            if( mEndTime > PRealDate.Time )
            {
                return true;
            }
            return false;
        }
    }

    public void Init(PSaveKit kit)
    {
        // Both writing and parsing use the invariant culture, so the saved string reads back the
        // same under any device locale.
        string s = kit.GetString(DataKey.BreakPingPong_EndTime, PRealDate.Time.AddHours(-1).ToString(CultureInfo.InvariantCulture));
        mEndTime = DateTime.Parse(s, CultureInfo.InvariantCulture);

        if (canReActive)
        {
            Active();
        }
        else
        {
            UiBreakPingPong.ins.SetMode_Buy();
        }
    }

    public void Save(PSaveKit kit, bool inbound)
    {
        kit.SetString(DataKey.BreakPingPong_EndTime, mEndTime.ToString(CultureInfo.InvariantCulture));
    }

    public void Active(int hour)
    {
        if( isActive == false )
        {
            mEndTime = PRealDate.Time.AddHours(hour);
            Active();
        }
        else
        {
            // No new coroutine is started; the running one picks up the later end time on its next
            // one-second tick.
            mEndTime = mEndTime.AddHours(hour);
            CalRemainTime();
            UiBreakPingPong.ins.UpdateRemainTime();
        }
    }

    void Active()
    {
        isActive = true;
        UiBreakPingPong.ins.SetMode_RemainTime();
        StartCoroutine(BreakRoutine());
    }

    void CalRemainTime()
    {
        remainTime = mEndTime - PRealDate.Time;
    }

    IEnumerator BreakRoutine()
    {
        CalRemainTime();
        while ( true)
        {
            UiBreakPingPong.ins.UpdateRemainTime();
            yield return new WaitForSeconds(1.0f);
            CalRemainTime();
            // The loop exits only after the end time has passed, so the last remainTime shown may
            // be slightly negative.
            if (PRealDate.Time > mEndTime)
            {
                break;
            }
        }

        UiBreakPingPong.ins.UpdateRemainTime();
        UiBreakPingPong.ins.SetMode_Buy();
        isActive = false;
    }
}
