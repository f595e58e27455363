/*
 * Homing skill: sets Homming's skill chance from level data, starts its skill mode, and counts
 * down the table duration each frame with progress reports. It then stops that mode and calls back
 * to start the cooldown, which is the table delay minus the trooper passive reduction.
 */
using UnityEngine;
using System.Collections;
using System;

public class Skill_Homing : Skill
{
	public static Skill_Homing Ins { get; private set; }
	void Awake() { Ins = this; }
	void OnDestroy() { Ins = null; }
	
	protected override float SkillDelay()
	{
		InfoSkill info = DicSkill.Data (Index);
		float weapon_effected_cooldown = info.delay - TrooperPassive.ins.skillCooldownReduceFix;
		return weapon_effected_cooldown;
	}

	protected override float SkillDuration()
	{
		InfoSkill info = DicSkill.Data (Index);
		return info.duration;
	}

	public override bool IsReady
	{
		get
		{
			if (Homming.ins.isReady == false) return false;
			if (IsActive) return false;
			if (State != ESkillState.Ready) return false;
			return true;
		}
	}
	
	public override void Active(Action onFinish)
	{
		// IsActive is set before the coroutine's first frame, so IsReady refuses a second start at
		// once.
		IsActive = true;

		StartCoroutine(ActiveRoutine(onFinish));
	}
	
	IEnumerator ActiveRoutine(Action onFinish)
	{
		InfoSkill info = DicSkill.Data (Index);
		Homming.ins.skillChance = GmCalc.Skill_Homing_Value (info, Level);
		Homming.ins.StartSkill();
		
		float maxCuration = SkillDuration();
		float duration = maxCuration;
		onChangedActiveTime (Mathf.Max(0f,duration/maxCuration), duration);

		while (true)
		{
			yield return null;
			
			duration -= Time.deltaTime;
			onChangedActiveTime(Mathf.Max(0f,duration/maxCuration), duration);
			
			if (duration <= 0)
			{
				break;
			}
		}

		// Homming is stopped before IsActive clears and the callback runs, so the cooldown begins
		// after the effect ends.
		Homming.ins.StopSkill();
		IsActive = false;
		onFinish();
	}
}
