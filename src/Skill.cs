/*
 * Defines the shared lifecycle of a timed skill: Ready, then Active while a subclass effect runs,
 * then Cooldown until a wall-clock time from PRealDate passes. Init restores the state from a
 * saved next-usable time. UseSkill hands control to the subclass's Active, which calls back so
 * OnFinishActive can start the cooldown coroutine. That coroutine reports progress about once a
 * second through onOnChangedCoolDown and invokes onFinishedCoolDown when the time is reached.
 */
using UnityEngine;
using System.Collections;
using System;

public enum ESkillState
{
	/// <summary>
	/// 비활성화 상태
	/// </summary>
	Null
	,
	/// <summary>
	/// 준비 상태
	/// </summary>
	Ready
	,
	/// <summary>
	/// 활성화 상태
	/// </summary>
	Active
	,
	/// <summary>
	/// 쿨타임 상태
	/// </summary>
	Cooldown
	,
}

public abstract class Skill : MonoBehaviour {

	public int Index;
	public int Level;
	/// <summary>
	/// Wall-clock time from which the skill may be used again; this is the value SkillManager saves
	/// and restores.
	/// </summary>
	public DateTime NextAbleTime;
	public ESkillState State;
	
	float mMaxTime;
	public float CooldownPersent;
	public float RemainTime;

	public System.Action<float,float> onChangedActiveTime;
	public System.Action onFinishedActiveTime;
	public System.Action<float,float> onOnChangedCoolDown;
	public System.Action onFinishedCoolDown;

	protected abstract float SkillDelay();
	protected abstract float SkillDuration();
	
	/// <summary>
	/// 스킬이 Active가 가능한 상태인지를 결정하는 변수
	/// </summary>
	/// <value><c>true</c> on ready; otherwise, <c>false</c>.</value>
	public abstract bool IsReady { get; }
	
	/// <summary>
	/// 스킬을 활성화 하는 명령. 끝난뒤 콜백 필요
	/// </summary>
	public abstract void Active(Action onFinish);

	public bool IsActive { get; protected set; }

	public void Init(int index, int lv, DateTime nextAbleTime)
	{
		Index = index;
		Level = lv;
		NextAbleTime = nextAbleTime;
		
		if (PRealDate.Time >= NextAbleTime)
		{
			State = ESkillState.Ready;
		}
		else
		{
			State = ESkillState.Cooldown;
			StartCoroutine(CooldownRoutine());
		}
	}
	
	/// <summary>
	/// 스킬 사용
	/// </summary>
	public void UseSkill()
	{
		State = ESkillState.Active;
		
		InfoSkill info = DicSkill.Data(Index);
		// Covers duration plus delay, so a value saved while the skill is still running already
		// points past its cooldown; OnFinishActive later replaces it with now plus the delay.
		NextAbleTime = PRealDate.Time.AddSeconds(SkillDelay() + SkillDuration());
		
		Active(OnFinishActive);
	}

	void OnFinishActive()
	{
		State = ESkillState.Cooldown;
		NextAbleTime = PRealDate.Time.AddSeconds(SkillDelay());

		// Invoked without a null check, so a listener must be assigned before the active phase
		// ends.
		onFinishedActiveTime();

		StartCoroutine(CooldownRoutine());
	}
	
	void CalRemainTime()
	{
		InfoSkill info = DicSkill.Data(Index);
		mMaxTime = info.delay;
		// Caps remaining time at the table delay; a saved time 500 s away with a delay of 300 is
		// pulled back to 300 s from now.
		RemainTime = (float)(NextAbleTime - PRealDate.Time).TotalSeconds;
		
		if (RemainTime > mMaxTime)
		{
			RemainTime = mMaxTime;
			NextAbleTime = PRealDate.Time.AddSeconds(RemainTime);
		}
	}
	
	IEnumerator CooldownRoutine()
	{
		CalRemainTime();
		
		CooldownPersent = Mathf.Max(0f, RemainTime / mMaxTime);
		if(onOnChangedCoolDown != null)
			onOnChangedCoolDown(CooldownPersent, RemainTime);
		
		while (true)
		{
			yield return new WaitForSeconds(1f);
			
			// The reported countdown drops by one per tick, while the loop ends only when the real
			// clock reaches NextAbleTime.
			RemainTime--;
			
			CooldownPersent = Mathf.Max(0f, RemainTime / mMaxTime);
			if(onOnChangedCoolDown != null)
				onOnChangedCoolDown(CooldownPersent, RemainTime);

			if (NextAbleTime <= PRealDate.Time)
			{
				break;
			}
		}
		
		State = ESkillState.Ready;
		if (onFinishedCoolDown != null)
		{
			onFinishedCoolDown();	
		}
	}

	public bool IsCooldown { get { return State == ESkillState.Cooldown; } }

	public void ResetCooldown()
	{
		if (State == ESkillState.Cooldown)
		{
			StopCooldown();
			SetNextAbleTimeNow();

			State = ESkillState.Ready;
		}
	}

	public void Reduce(float psersent)
	{
		// Halves the remaining seconds and moves NextAbleTime to match; 120 s left becomes 60 s
		// from now, and the running coroutine exits once the clock passes that time.
		RemainTime *= 0.5f;
		NextAbleTime = PRealDate.Time.AddSeconds(RemainTime);
	}

	void StopCooldown()
	{
		// Stops every coroutine on this component, not only the cooldown loop.
		StopAllCoroutines();
	}

	void SetNextAbleTimeNow()
	{
		NextAbleTime = PRealDate.Time;
	}
	
}
