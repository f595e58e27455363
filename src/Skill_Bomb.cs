/*
 * Bomb skill: Active triggers Bombing at the current level, then a coroutine counts down the table
 * duration each frame, reporting progress. It then waits for the Bombing object to deactivate
 * before clearing IsActive and calling back. Cooldown is the table delay minus the trooper passive
 * reduction.
 */
using UnityEngine;
using System.Collections;
using System;

public class Skill_Bomb : Skill
{
	public static Skill_Bomb ins { get; private set; }
	void Awake() { ins = this; }
	/// <summary>
	/// Clears the static only if it still refers to this instance, so a newer instance stays
	/// registered.
	/// </summary>
	void OnDestroy() { if (ins == this) ins = null; }

	protected override float SkillDelay()
	{
		InfoSkill info = DicSkill.Data(Index);
		float weapon_effected_cooldown = info.delay - TrooperPassive.ins.skillCooldownReduceFix;
		return weapon_effected_cooldown;
	}

	protected override float SkillDuration()
	{
		InfoSkill info = DicSkill.Data(Index);
		return info.duration;
	}
	
	public override bool IsReady
	{
		get
		{
			if (Bombing.ins.isReady == false) return false;
			if (IsActive) return false;
			if (State != ESkillState.Ready) return false;
			return true;
		}
	}

	public override void Active(Action onFinish)
	{
		IsActive = true;
		Bombing.ins.Active(Level);
		StartCoroutine(ActiveRoutine(onFinish));
	}

	IEnumerator ActiveRoutine(Action onFinish)
	{
		InfoSkill info = DicSkill.Data(Index);

		float maxCuration = SkillDuration() ;
		float duration = maxCuration;
		onChangedActiveTime(Mathf.Max(0f,duration/maxCuration), duration);
		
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

		// 폭발이 끝났는지 확인한다?
		yield return new WaitUntil(() => Bombing.ins.gameObject.activeSelf == false);

		IsActive = false;
		onFinish();
	}
}
