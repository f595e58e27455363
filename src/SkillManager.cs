/*
 * Creates one Skill component per entry in DicSkill.dicData, keyed by the dictionary key, then
 * restores level and cooldown for each saved skill. After that it routes lookups, upgrades,
 * cooldown resets and halving to those components, and on Save writes levels and next-usable times
 * back into the caller's dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SkillManager : MonoBehaviour {

	public static SkillManager ins { get; private set; }
	void Awake() { ins = this; }
	void OnDestroy() { ins = null; }

	readonly Dictionary<int,Skill> mSkills = new Dictionary<int, Skill>();

	public void Init(Dictionary<int,DateTime> skillUsedTime, Dictionary<int,int> skillLevel)
	{
		foreach (var it in DicSkill.dicData)
		{
			Skill skill = AddSkill(it.Value.index);
			skill.Index = it.Value.index;
			skill.Level = 0;
			// AddSkill returns null for an index with no matching case, so every table index must
			// be one of the four constants; Add also throws on a duplicate key.
			mSkills.Add(it.Key, skill);
		}
		
		foreach (var it in skillLevel)
		{
			// Each saved level needs a matching key in skillUsedTime or the indexer throws; skills
			// with no saved level stay at level 0 in state Null.
			InitSkill(it.Key, it.Value, skillUsedTime[it.Key]);
		}
	}

	public void InitSkill(int index, int level, DateTime nextAbleTime)
	{
		mSkills[index].Init(index, level, nextAbleTime);
	}

	public void UpgradeSkill(int index, int level)
	{
		mSkills[index].Level = level;
	}

	public Skill AddSkill(int index)
	{
		switch(index)
		{
		case Const.INDEX_SKILL_BOMB:
			return gameObject.AddComponent<Skill_Bomb> ();
		case Const.INDEX_SKILL_HOMING:
			return gameObject.AddComponent<Skill_Homing>();
		case Const.INDEX_SKILL_HERO_COPY:
			return gameObject.AddComponent<Skill_HeroCopy>();
		case Const.INDEX_SKILL_AUTO_GOLD:
			return gameObject.AddComponent<Skill_AutoGold>();
		}
		return null;
	}

	public Skill GetSkill(int index)
	{
		return mSkills[index];
	}

	public void Save(ref Dictionary<int,DateTime> skillUsedTime, ref Dictionary<int,int> skillLevel, bool inbound)
	{
		if (inbound)
		{
			// With inbound set, the ref parameters are replaced by new empty dictionaries,
			// dropping all saved levels and times.
			skillUsedTime = new Dictionary<int, DateTime>();
			skillLevel = new Dictionary<int,int>();
		}
		else
		{
			foreach (var it in mSkills)
			{
				// Level-0 skills are skipped, so Save only adds or overwrites entries and never
				// removes an existing one.
				if (it.Value.Level >= 1)
				{
					skillLevel[it.Key] = it.Value.Level;
					skillUsedTime[it.Key] = it.Value.NextAbleTime;
				}
			}
		}
	}

	public bool anySkillActive
	{
		get
		{
			foreach (var it in mSkills) {
				if (it.Value.IsActive)
				{
					return true;
				}
			}
			return false;
		}
	}

	public bool anySkillInCooldown
	{
		get
		{
			foreach (var it in mSkills)
			{
				if (it.Value.IsCooldown)
				{
					return true;
				}	
			}
			return false;
		}
	}

	public bool IsCooldown(int index)
	{
		return mSkills[index].IsCooldown;
	}

	public void ResetCooldownAll()
	{
		foreach (var it in mSkills)
		{
			if (it.Value.IsCooldown)
			{
				it.Value.ResetCooldown();
			}
		}
	}

	public void ResetCooldownAt(int index)
	{
		if (mSkills[index].IsCooldown)
		{
			mSkills[index].ResetCooldown();
		}
	}

	public void ReduceCooldown_Half()
	{
		foreach (var it in mSkills)
		{
			if (it.Value.IsCooldown)
			{
				// Each skill currently in Cooldown has its remaining time halved.
				it.Value.Reduce(0.5f);
			}	
		}
	}


}
