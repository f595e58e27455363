/*
 * Auto-gold skill: while active it runs AutoSpin's skill mode for a level-based duration,
 * reporting remaining time every frame, then stops AutoSpin and calls back into Skill to start the
 * cooldown. Its cooldown is the table delay minus the trooper passive reduction.
 */
using UnityEngine;
using System.Collections;
using System;

public class Skill_AutoGold : Skill {
	
	public static Skill_AutoGold ins { get; private set; }
	void Awake() { ins = this; }
	void OnDestroy() { ins = null; }

	bool mActiveSkill;

	protected override float SkillDelay()
	{
		InfoSkill info = DicSkill.Data(Index);
		float weapon_effected_cooldown = info.delay - TrooperPassive.ins.skillCooldownReduceFix;
		return weapon_effected_cooldown;
	}

	protected override float SkillDuration()
	{
		InfoSkill info = DicSkill.Data(Index);
		return GmCalc.Skill_AutoGold_ActiveTime(info, Level);
	}
	
	public override bool IsReady
	{
		get
		{
			// 캐릭터 모드 자동 스핀중이 아니고,
			// 준비 중일때만? 다른 스킬 모드 들어 올수 있도록
			if (AutoSpin.ins.isReady == false) return false;
			if (State != ESkillState.Ready) return false;
			// Refuses to start while the auto-jewel skill is running, since both drive AutoSpin.
			if (Skill_AutoJewl.ins.IsActive) return false;

			return true;
		}
	}
	
	public override void Active(Action onFinish)
	{
		InfoSkill info = DicSkill.Data(Index);

		float maxCuration = GmCalc.Skill_AutoGold_ActiveTime(info, Level);

		StartCoroutine(ActiveRoutine(maxCuration, onFinish));
	}

	IEnumerator ActiveRoutine(float maxDuration, Action onFinish)
	{
		IsActive = true;

		float duration = maxDuration;
		AutoSpin.ins.StartSkill();
		onChangedActiveTime(Mathf.Max(0f,duration/maxDuration), duration);

		while (true)
		{
			yield return null;

			// Example: a 10 s duration at 60 fps shrinks by about 0.0167 per frame and ends after
			// roughly 600 frames, with the reported fraction clamped at 0.
			duration -= Time.deltaTime;
			onChangedActiveTime(Mathf.Max(0f,duration/maxDuration), duration);

			if (duration <= 0)
			{
				break;
			}
		}
		
		AutoSpin.ins.StopSkill();

		IsActive = false;
		onFinish();
	}
}
