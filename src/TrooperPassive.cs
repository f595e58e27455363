/*
 * Collects passive skill bonuses from each trooper and exposes their sums as public float totals
 * that other code reads through the static ins instance. For each trooper index,
 * SetTrooperPassiveValue builds a box from the skills that trooper's level has unlocked, and
 * stores it under that index. CalcTrooperPassiveValueAll then zeroes every total and adds up all
 * stored boxes. The totals change only when CalcTrooperPassiveValueAll runs, so it must be called
 * after any SetTrooperPassiveValue call.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrooperPassive : MonoBehaviour
{
	public static TrooperPassive ins { get; private set; }

	/// <summary>
	/// One box per trooper index; a new box for an index replaces the old one instead of being
	/// added to it.
	/// </summary>
	private Dictionary<int, TrooperPassiveBox> dicTrooperPassiveBox = new Dictionary<int, TrooperPassiveBox>();

	/// <summary>
	/// These totals are sums over all boxes and are only valid after CalcTrooperPassiveValueAll has
	/// run.
	/// </summary>
	public float fighterAtkPersent;
	public float spinnerRpmFix;
	public float trooperAtkPersent;
	public float trooperAspdWhenAttack;
	public float blasterAtkPersent;
	public float fighterAtkWhenFeverPersent;
	public float skillCooldownReduceFix;
	public float trooperUpgradeCostDownPersent;
	public float fighterUpgradeCostDownPersent;
	public float autoSpinnerTimeUpFix;
	public float monsterHpDownPersent;
	public float criticalAtkUpPersent;

	private void Awake()
	{
		ins = this;
	}

	private void OnDestroy()
	{
		// The check stops a destroyed older instance from clearing an instance that registered
		// after it.
		if (ins == this)
			ins = null;
	}

	/// <summary>
	/// Init does not clear stored boxes, so troopers left out of this call still count toward the
	/// totals.
	/// </summary>
	public void Init(Dictionary<int, int> troopers)
	{
		foreach (KeyValuePair<int, int> item in troopers)
		{
			SetTrooperPassiveValue(item.Key, item.Value);
		}
		CalcTrooperPassiveValueAll();
	}

	/// <summary>
	/// 트루퍼 패시브 내용을 계산하여 박스에 담는다
	/// </summary>
	public void SetTrooperPassiveValue(int trooperIndex, int trooperLevel)
	{
		// The box starts with every bonus at zero, so a skill whose openLevel is above
		// trooperLevel adds nothing.
		TrooperPassiveBox trooperPassiveBox = new TrooperPassiveBox();

		InfoTrooperSkill data = DicTrooperSkill.Data(trooperIndex);
		for (int i = 0; i < data.skillSetAll.Count; i++)
		{
			if (data.skillSetAll[i].openLevel <= trooperLevel) // 레벨 충족시
			{
				// When several unlocked skills share a type, each one overwrites the last, so the
				// last in list order wins. For example, values 5 then 10 give 10, not 15.
				SetPassiveValue(ref trooperPassiveBox, data.skillSetAll[i]); // 패시브 값을 대입
			}
		}

		if (!dicTrooperPassiveBox.ContainsKey(trooperIndex))
		{
			dicTrooperPassiveBox.Add(trooperIndex, trooperPassiveBox);
		}
		else
		{
			dicTrooperPassiveBox[trooperIndex] = trooperPassiveBox;
		}
	}

	/// <summary>
	/// 스킬 타입에 따른 패시브 값 대입
	/// </summary>
	private void SetPassiveValue(ref TrooperPassiveBox box, TrooperSkillSet skillSet)
	{
		// Skill types with no case here leave the box unchanged.
		switch (skillSet.skillType)
		{
			case TrooperSkillType.FIGHTER_ATK_UP_PERSENT:
				box.fighterAtkPersent = skillSet.value;
				break;
			case TrooperSkillType.SPINNER_RPM_UP_FIX:
				box.spinnerRpmFix = skillSet.value;
				break;
			case TrooperSkillType.TROOPER_ATK_UP_PERSENT:
				box.trooperAtkPersent = skillSet.value;
				break;
			case TrooperSkillType.TROOPER_ATKSPEED_UP_30PERSENT_PROBABILITY:
				box.trooperAspdWhenAttack = skillSet.value;
				break;
			case TrooperSkillType.BLASTER_ATK_UP_PERSENT:
				box.blasterAtkPersent = skillSet.value;
				break;
			case TrooperSkillType.FIGHTER_ATK_UP_PERSENT_FEVER:
				box.fighterAtkWhenFeverPersent = skillSet.value;
				break;
			case TrooperSkillType.COOLDOWN_DOWN_FIX:
				box.skillCooldownReduceFix = skillSet.value;
				break;
			case TrooperSkillType.TROOPER_UPGRADE_COST_DOWN_PERSENT:
				box.trooperUpgradeCostDownPersent = skillSet.value;
				break;
			case TrooperSkillType.FIGHTER_UPGRADE_COST_DOWN_PERSENT:
				box.fighterUpgradeCostDownPersent = skillSet.value;
				break;
			case TrooperSkillType.AUTOSPINNER_PLAYTIME_UP_FIX:
				box.autoSpinnerTimeUpFix = skillSet.value;
				break;
			case TrooperSkillType.MONSTER_HP_DOWN_PERSENT:
				box.monsterHpDownPersent = skillSet.value;
				break;
			case TrooperSkillType.FIGHTER_CRITICAL_DAMAGE_UP_PERSENT:
				box.criticalAtkUpPersent = skillSet.value;
				break;
		}
	}

	/// <summary>
	/// TrooperPassiveBox들을 참조하여 float형 변수에 값을 대입
	/// </summary>
	public void CalcTrooperPassiveValueAll()
	{
		// Zeroing first keeps repeated calls from adding the same boxes twice.
		fighterAtkPersent = 0;
		spinnerRpmFix = 0;
		trooperAtkPersent = 0;
		trooperAspdWhenAttack = 0;
		blasterAtkPersent = 0;
		fighterAtkWhenFeverPersent = 0;
		skillCooldownReduceFix = 0;
		trooperUpgradeCostDownPersent = 0;
		fighterUpgradeCostDownPersent = 0;
		autoSpinnerTimeUpFix = 0;
		monsterHpDownPersent = 0;
		criticalAtkUpPersent = 0;

		// Totals add across troopers. For example, if trooper A has fighterAtkPersent 10 and
		// trooper B has 3, the total is 13.
		foreach (KeyValuePair<int, TrooperPassiveBox> dic in dicTrooperPassiveBox)
		{
			fighterAtkPersent += dic.Value.fighterAtkPersent;
			spinnerRpmFix += dic.Value.spinnerRpmFix;
			trooperAtkPersent += dic.Value.trooperAtkPersent;
			trooperAspdWhenAttack += dic.Value.trooperAspdWhenAttack;
			blasterAtkPersent += dic.Value.blasterAtkPersent;
			fighterAtkWhenFeverPersent += dic.Value.fighterAtkWhenFeverPersent;
			skillCooldownReduceFix += dic.Value.skillCooldownReduceFix;
			trooperUpgradeCostDownPersent += dic.Value.trooperUpgradeCostDownPersent;
			fighterUpgradeCostDownPersent += dic.Value.fighterUpgradeCostDownPersent;
			autoSpinnerTimeUpFix += dic.Value.autoSpinnerTimeUpFix;
			monsterHpDownPersent += dic.Value.monsterHpDownPersent;
			criticalAtkUpPersent += dic.Value.criticalAtkUpPersent;
		}
	}
}
