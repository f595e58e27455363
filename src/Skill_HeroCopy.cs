/*
 * Hero-copy skill: starts HeroCopyCat attacking with ship damage at a level-based fire rate,
 * counts down a level-based duration each frame with progress reports, then stops the attack and
 * calls back to start the cooldown. Unlike the sibling skills it keeps no static instance.
 */
using UnityEngine;
using System.Collections;
using System;

public class Skill_HeroCopy : Skill {
	
	protected override float SkillDelay()
	{
		InfoSkill info = DicSkill.Data(Index);
		float weapon_effected_cooldown = info.delay - TrooperPassive.ins.skillCooldownReduceFix;
		return weapon_effected_cooldown;
	}

	protected override float SkillDuration()
	{
		InfoSkill info = DicSkill.Data(Index);
		return GmCalc.Skill_HeroCopy_Duration(info, Level);
	}
	
	public override bool IsReady
	{
		get
		{
			if (HeroCopyCat.ins.isReady == false) return false;
			if (IsActive) return false;
			if (State != ESkillState.Ready) return false;
			return true;
		}
	}
	
	public override void Active(Action onFinish)
	{
		StartCoroutine(ActiveRoutine(onFinish));
	}

	IEnumerator ActiveRoutine(Action onFinish)
	{
		IsActive = true;
		
		InfoSkill info = DicSkill.Data (Index);

		// Per Second
		float shootPerSec = GmCalc.Skill_HeroCopy_ShootPerSec(info, Level);
		// Converts shots per second into seconds between shots; 4 per second gives 0.25 s.
		float shootPerTic = 1f / shootPerSec;

		float maxCuration = SkillDuration();
		float duration = maxCuration;
		// The damage passed is the ship's value at activation.
		HeroCopyCat.ins.StartAttack(Ship.ins.Dmg, shootPerTic);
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

		IsActive = false;
		HeroCopyCat.ins.StopAttack();
		onFinish ();
	}
}
