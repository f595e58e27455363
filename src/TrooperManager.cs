/*
 * Creates and tracks troopers by index, places each at a tagged child transform whose name is its
 * index, and keeps the sum of their damage in allTrooperDamage. Init must run before AddTrooper,
 * since positions are read there. Adding or upgrading a trooper recomputes the total and fires
 * onBuy or onUpgrade.
 */
using UnityEngine;
using System.Collections.Generic;
using BigNum;
using System;


public class TrooperManager : MonoBehaviour
{
	Dictionary<int, Trooper> mTroopers = new Dictionary<int, Trooper>();
	Dictionary<int, Transform> mTrooperPosition;

	public static TrooperManager ins{ get; private set;}
	public BigInt allTrooperDamage = 0;

	public System.Action onUpgrade;
	public System.Action onBuy;
	
	void Awake()
	{
		ins = this;
	}
	
	void OnDestroy()
	{
		if(ins == this) ins = null;
	}


	public void Init(Dictionary<int, int> troopers)
	{
		InitTrooperPosition();		
		MakeTroopers(troopers);
	}
	

	void MakeTroopers(Dictionary<int, int> troopers)
	{
		foreach(var pair in troopers)
		{
			AddTrooper(pair.Key, pair.Value);
		}
	}

	public void AddTrooper(int index, int lv)
	{
		Trooper tr = CreateTrooper(index);
		tr.Init(index, lv);
		tr.Fight();
		// Each index can be added once; Dictionary.Add rejects a duplicate.
		mTroopers.Add(index, tr);			
		CalTrooperTotalDamage();

		// The base trooper is the one the attack-speed skill targets.
		if(index == Const.BASE_TROOPER_INDEX)
			TrooperSkillAtkSpdUp.ins.SetTargetTrooper(tr);

		PUtil.Toss(onBuy);
	}
	
	Trooper CreateTrooper(int index)
	{
		InfoTrooper info = DicTrooper.Data(index);
		GameObject go = PUtil.InstanceGameObject("Trooper/"+info.prefab, GetPosition(index));
		Trooper tr = go.GetComponent<Trooper>();
		return tr;
	}


	Transform GetPosition(int index)
	{
		return mTrooperPosition[index];
	}
	
	void InitTrooperPosition()
	{
		mTrooperPosition = new Dictionary<int, Transform>();
		Transform[] tns = transform.GetComponentsInChildren<Transform>();
		foreach(var tn in tns)
			if(tn.tag.Equals(Const.TAG_POS))
				mTrooperPosition.Add(int.Parse(tn.name), tn);
	}



	public void StopAttack()
	{
		foreach(var val in mTroopers)
		{
			val.Value.StopAttack();
		}
	}

	public int TrooperLevel(int index)
	{
		if(mTroopers.ContainsKey(index))
			return mTroopers[index].Level;

		// Troopers not yet added report level 1.
		return 1;
	}

	public void UpgradeLv(int index, int lv)
	{
		mTroopers[index].Upgrade(lv);
		CalTrooperTotalDamage();
		PUtil.Toss(onUpgrade);
	}

	public string debugTrooperDamaga;
	void CalTrooperTotalDamage()
	{
		// Rebuilt from zero each time: troopers dealing 100 and 250 give 350, with a string copy
		// kept for inspection.
		allTrooperDamage = 0;
		foreach(var val in mTroopers)
		{
			allTrooperDamage += val.Value.damage;
		}

		debugTrooperDamaga = allTrooperDamage.ToString();
	}


	public void CalcDamageAll()
	{
		foreach(var val in mTroopers)
		{
			val.Value.CalDamage();
		}

		CalTrooperTotalDamage();
	}

	public void CalcAtkSpd()
	{
		foreach(var val in mTroopers)
		{
			val.Value.CalAtkSpd();
		}
	}

}
