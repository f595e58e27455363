using System.Collections;
using UnityEngine;

// 확률에 따라 일시적으로 공격 속도를 올려줌.
// OnTrooperFired에서 trooperAspdWhenAttack이 0보다 크면서
// 만약 지금 공속 업 중이 아니면 발생 확률 검사하여 
// 속도 업 상태로 변경
public class TrooperSkillAtkSpdUp : MonoBehaviour
{
	public static TrooperSkillAtkSpdUp ins { get; private set; }

	Trooper trooper;
	public bool activeTrooperAtkSpdUp;

	private void Awake()
	{
		ins = this;
	}

	private void OnDestroy()
	{
		ins = null;
	}

	private void OnTrooperFired()
	{
		// The value is 0 until some trooper unlocks this skill, so no roll happens before then.
		if (TrooperPassive.ins.trooperAspdWhenAttack <= 0)
			return;

		// No roll while a boost runs, so boosts neither stack nor extend.
		if (activeTrooperAtkSpdUp)
			return;

		if (PUtil.IsChance100(5))
			StartSkill_AtkSpdUp();
	}

	/// <summary>
	/// 공격 속도 업 스킬을 적용할 트루퍼를 등록합니다.
	/// </summary>
	public void SetTargetTrooper(Trooper t)
	{
		// Each call adds another handler. Registering a trooper twice rolls twice per shot.
		t.onFired += OnTrooperFired;
	}

	/// <summary>
	/// 공격 속도 업 스킬 발동
	/// </summary>
	private void StartSkill_AtkSpdUp()
	{
		activeTrooperAtkSpdUp = true;

		StartCoroutine(SkillEndRoutine());
	}

	/// <summary>
	/// 30초 후 공격 속도 업 스킬 종료
	/// </summary>
	IEnumerator SkillEndRoutine()
	{
		// The flag clears 30 seconds after activation, whatever fires in between.
		yield return new WaitForSeconds(30);
		activeTrooperAtkSpdUp = false;

	}
}
