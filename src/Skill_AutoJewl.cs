/*
 * Auto-jewel skill that runs AutoSpin for a fixed duration from GmCalc and sets IsActive and State
 * itself. While running it writes the remaining fraction and seconds into CooldownPersent and
 * RemainTime each frame, and it returns to state Null at the end.
 */
using UnityEngine;
using System.Collections;
using System;

public class Skill_AutoJewl : Skill {
	
	public static Skill_AutoJewl ins { get; private set; }
	void Awake() { ins = this; }
	void OnDestroy() { ins = null; }
	
	protected override float SkillDelay()
	{
		InfoSkill info = DicSkill.Data(Index);
		return info.delay;
	}
	
	protected override float SkillDuration()
	{
		return GmCalc.Skill_AutoJewl_ActiveTime();
	}
	
	public override bool IsReady
	{
		get
		{	
			// 캐릭터 모드 자동 스핀중이 아니고,
			// 준비 중일때만? 다른 스킬 모드 들어 올수 있도록
			if (AutoSpin.ins.isReady == false) return false;
			// Checks IsActive rather than State, so readiness here does not depend on a cooldown.
			if (IsActive) return false;
			if (Skill_AutoGold.ins.IsActive) return false;
			return true;
		}
	}
	
	public override void Active(Action onFinish = null)
	{
		StartCoroutine(ActiveRoutine(onFinish));
	}
	
	IEnumerator ActiveRoutine(Action onFinish)
	{
		IsActive = true;
		State = ESkillState.Active;

		float maxCuration = GmCalc.Skill_AutoJewl_ActiveTime();
		float duration = maxCuration;

		// AutoSpin receives the duration truncated to whole seconds, so 7.9 becomes 7, while the
		// loop below runs the full 7.9 s.
		AutoSpin.ins.StartSkill((int)duration);
		
		while (true)
		{
			CooldownPersent = duration / maxCuration;
			RemainTime = duration;

			yield return null;
			
			duration -= Time.deltaTime;
			if (duration <= 0)
			{
				break;
			}
		}
		
		AutoSpin.ins.StopSkill();

		IsActive = false;
		State = ESkillState.Null;
	}
}
