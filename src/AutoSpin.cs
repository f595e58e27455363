/*
 * Runs an auto-spin skill by setting skillSpin on the ship's spinObject. The skill lasts either
 * until StopSkill is called or for a set number of seconds, during which a coroutine counts down
 * remainTime and cooldownPersent for display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoSpin : MonoBehaviour {
    public static AutoSpin ins { get; private set; }
    void Awake()
    {
        ins = this;
        isReady = true;
    }

    void OnDestroy()
    {
        if (ins == this)
        {
            ins = null;
        }
    }

    // C# 레벨에서 글로벌
    public bool isReady;
    public bool isPlaying;
    public float cooldownPersent;
    public float remainTime;

    public void StartSkill(int duration)
    {
        SetStartSkill();
        StartCoroutine(DelayStopSkillRoutine(duration));
    }

    public void StartSkill()
    {
        SetStartSkill();
    }

    void SetStartSkill()
    {
        // Cancels any pending timed stop, so a restarted skill is not ended early by an earlier
        // timer.
        StopAllCoroutines();
        isReady = false;
        isPlaying = true;
        Ship.ins.spinObject.skillSpin = true;
    }

    public void StopSkill()
    {
        isReady = true;
        isPlaying = false;
        Ship.ins.spinObject.skillSpin = false;
    }

    IEnumerator DelayStopSkillRoutine(int duration)
    {
        isPlaying = true;
        cooldownPersent = 1;
        remainTime = duration;
        while (true)
        {
            yield return null;

            remainTime -= Time.deltaTime;
            // For example, with duration 10, after 2.5 s remainTime is 7.5 and the fraction is
            // 0.75.
            cooldownPersent = remainTime / duration;

            if (remainTime <= 0.0f)
            {
                break;
            }
        }
        remainTime = 0;
        cooldownPersent = 0;
        StopSkill();
    }
}
