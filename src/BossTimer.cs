/*
 * Counts boss fight time down from BOSS_PLAY_TIME each frame, pausing while Monster.ins.isChanging
 * is true. It updates the gauge fraction, raises onChangedTime, and calls
 * GameManager.ExitBossModeByTimeOut when time reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossTimer : MonoBehaviour {
    public static BossTimer ins { get; private set; }
    void Awake()
    {
        ins = this;
    }
    void OnDestroy()
    {
        ins = null;
    }

    public Action onChangedTime;
    public float remainTime = GameSetting.BOSS_PLAY_TIME;
    
    public string ToGameDisplay()
    {
        return PUtil.FloatToTime_XX_X(remainTime);
    }

    public float gauge { get; private set; }

    public void StartTimer()
    {
        // Stopping first ensures only one countdown runs when a new boss starts.
        StopAllCoroutines();
        remainTime = GameSetting.BOSS_PLAY_TIME;
        StartCoroutine(TimerRoutine());
    }

    IEnumerator TimerRoutine()
    {
        while( true)
        {
            if( Monster.ins.isChanging == false)
            {
                remainTime -= Time.deltaTime;
            }
            if( remainTime <= 0 )
            {
                remainTime = 0;
            }

            // For example, BOSS_PLAY_TIME 30 with 15 left gives a gauge of 0.5.
            gauge = remainTime / GameSetting.BOSS_PLAY_TIME;

            if (remainTime <= 0)
            {
                remainTime = 0;
                // One last notification with zero lets the display show 0 before boss mode exits.
                PUtil.Toss(onChangedTime);
                GameManager.ins.ExitBossModeByTimeOut();
                yield break;
            }
            PUtil.Toss(onChangedTime);
            yield return null;
        }
    }

    public void StopTimer()
    {
        StopAllCoroutines();
    }
}
