/*
 * Keeps the skill70Spin mode on the ship's spinObject active until a real-clock endTime, which is
 * saved across sessions. Init restores the end time, defaulting to one hour in the past so the
 * mode starts off, and reactivates the mode if the time is still ahead. Active(hour) extends a
 * running period or starts a new one, and a PAlarm calls OnAlarm to switch it off. onChangedStage
 * fires on each change.
 */
using System;
using UnityEngine;

public class AutoSpin70 : MonoBehaviour {
    public static AutoSpin70 ins { get; private set; }
    void Awake()
    {
        ins = this;
    }
    void OnDestroy()
    {
        if (ins == this)
        {
            ins = null;
        }
    }

    public bool active;
    public DateTime endTime;
    public Action onChangedStage;
    public PAlarm alarm;

    public void Init(PSaveKit kit)
    {
        endTime = kit.GetObject<DateTime>(DataKey.AUTOSPIN70_END_DATE, PRealDate.Time.AddHours(-1));
        RestoreActive();
    }
    public void Save(PSaveKit kit, bool inbound)
    {
        kit.SetObject(DataKey.AUTOSPIN70_END_DATE, endTime);
    }
    void RestoreActive()
    {
        active = false;
        if( endTime > PRealDate.Time)
        {
            Active();
        }
    }

    public void Active(int hour)
    {
        if( active == true )
        {
            // When extending, endTime and the existing alarm move by the same number of hours so
            // they stay in step.
            endTime = endTime.AddHours(hour);
            alarm.PlusHour(hour);
            PUtil.Toss(onChangedStage);
        }
        else
        {
            // 새로 설정
            endTime = PRealDate.Time.AddHours(hour);
            Active();
        }
    }

    void Active()
    {
        // The guard stops a second alarm being created while one is already running.
        if( active == false )
        {
            active = true;
            Ship.ins.spinObject.skill70Spin = true;
            // The alarm length is the seconds left until endTime, measured from the current real
            // time.
            float remainTime = (float)(endTime - PRealDate.Time).TotalSeconds;
            alarm = PAlarm.SetRealAlarm("autospin70", remainTime, OnAlarm);
            PUtil.Toss(onChangedStage);
        }
    }

    void OnAlarm()
    {
        active = false;
        Ship.ins.spinObject.skill70Spin = false;
        PUtil.Toss(onChangedStage);
    }
}
