/*
 * Keeps the player's star skill levels as a map from skill index to level, saved and restored
 * through the save kit under one key. Init replaces the map with saved data and reapplies each
 * stored skill. OpenSkill and UpgradeSkill change the map and then recompute that skill's bonus,
 * which EffectSkill writes into one of the public bonus properties for other code to read. Other
 * code reaches the live instance through the static ins, set on Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using BigNum;


public class StarManager : MonoBehaviour
{
	public static StarManager ins{ get; private set;}
	public Dictionary<int, int> starData = new Dictionary<int, int>();

	void Awake()
	{
		ins = this;
	}
	
	void OnDestroy()
	{
		if(ins == this) ins = null;
	}



	public void Save(PSaveKit saveKit, bool inbound)
	{
		saveKit.SetObject(DataKey.StarLevel, starData);
	}

	public void Init(PSaveKit saveKit)
	{
		// With no save the default is an empty map, so a fresh game starts with no skills and
		// every bonus left at 0.
		starData = saveKit.GetObject(DataKey.StarLevel, new Dictionary<int, int>());

		//깔려있는 스킬들 시전
		foreach(KeyValuePair<int, int> pair in starData)
			EffectSkill(pair.Key);
	}

	/// <summary>
	/// Unknown skills report level 0, so callers need not check HasSkill first.
	/// </summary>
	public int Level(int index)
	{
		if(starData.ContainsKey(index))
			return starData[index];

		return 0;
	}

	public bool HasSkill(int index)
	{
		return starData.ContainsKey(index);
	}

	public void OpenSkill(int index)
	{
		if(HasSkill(index))
			return;

		starData.Add(index, 1);
		EffectSkill(index);
	}

	/// <summary>
	/// The index must already be in the map, as put there by OpenSkill; otherwise the indexer
	/// throws.
	/// </summary>
	public void UpgradeSkill(int index)
	{
		starData[index] = starData[index] + 1;

		EffectSkill(index);
	}

	public int fighterAtkUp{ get; private set;}
	public int bombingAtkUp{ get; private set;}
	public int criticalUp{ get; private set;}
	public int heroCopyCatUp{ get; private set;}
	public int autoTimeUp{ get; private set;}
	public int goldUp{ get; private set;}
	public int inboundUp{ get; private set;}
	/// <summary>
	/// Each bonus is recomputed from GmCalc.StarEffect for the given index; an index matching no
	/// case leaves all bonuses unchanged.
	/// </summary>
	void EffectSkill(int index)
	{
		switch(index)
		{
			case Const.STAR_SKILL_FIGHTER_ATK_UP: fighterAtkUp = GmCalc.StarEffect(index); break;
			case Const.STAR_SKILL_BOMBING_ATK_UP: bombingAtkUp = GmCalc.StarEffect(index); break;
			case Const.STAR_SKILL_CRITICAL_UP: criticalUp = GmCalc.StarEffect(index); break;
			case Const.STAR_SKILL_ABATAR_UP: heroCopyCatUp = GmCalc.StarEffect(index); break;
			case Const.STAR_SKILL_AUTO_UP: autoTimeUp = GmCalc.StarEffect(index); break;
			case Const.STAR_SKILL_GOLD_UP: goldUp = GmCalc.StarEffect(index); break;
			case Const.STAR_SKILL_INBOUND_UP: inboundUp = GmCalc.StarEffect(index); break;
		}
	}

}
