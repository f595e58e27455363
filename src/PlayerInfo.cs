/*
 * Holds the player's currencies, counters, owned troopers, skill levels and ship upgrade choices
 * in one lazily created component. Init loads them from a PSaveKit and Save writes them back. Each
 * setter stores the new value and then raises its change Action through PUtil.Toss so listeners
 * can refresh, and Star and Jewel also report how much they rose. Init must run before the
 * counters are used, because it fills the collections and subscribes to Monster and Meteor events
 * that feed the kill and meteor counts until RevEvent drops them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
	public static PlayerInfo Ins
	{
		get;
		private set;
	}

	/// <summary>
	/// Returns the shared instance, creating it the first time on a new GameObject parented under
	/// PCore.ins.tn, so later calls reuse the same component.
	/// </summary>
	public static PlayerInfo Ready()
	{
		if (PlayerInfo.Ins == null)
		{
			GameObject go = new GameObject("PlayerInfo");
			go.transform.SetParent(PCore.ins.tn);
			PlayerInfo.Ins = go.AddComponent<PlayerInfo>();
		}
		return PlayerInfo.Ins;
	}

	private void OnDestroy()
	{
		// Clears the static reference only if it still points at this instance, so a destroyed
		// duplicate does not wipe out the live one, then unhooks the Monster and Meteor handlers.
		if (PlayerInfo.Ins == this)
		{
			PlayerInfo.Ins = null;
		}
		this.RevEvent();
	}

	/// <summary>
	/// Sets the star count and raises only onChangedStar, without the ActionPlusStar gain notice
	/// the Star setter sends; Init uses this path when loading.
	/// </summary>
	public void SetStar(SInt v)
	{
		this.mStar = v;
		PUtil.Toss(this.onChangedStar);
	}

	[Header("업그레이드")]
	public int shipIndex;

	public int spinnerIndex;

	public List<int> hasShipIndex;

	public List<int> hasSpinnerIndex;

	public SInt Star
	{
		get
		{
			return this.mStar;
		}
		set
		{
			// Only a rise is reported, with its size: going from 10 to 15 tosses 5 to
			// ActionPlusStar, while a drop or an equal value skips it. onChangedStar fires in
			// every case.
			if ((int)value > (int)this.mStar)
			{
				PUtil.Toss(this.ActionPlusStar, (int)(value - this.mStar));
			}
			this.mStar = value;
			PUtil.Toss(this.onChangedStar);
		}
	}

	public BigInt piece
	{
		get
		{
			return this.mPiece;
		}
	}

	public BigInt Gold
	{
		get
		{
			return this.mGold;
		}
	}

	public void SetPiece(BigInt g)
	{
		this.mPiece = g;
		PUtil.Toss(this.onChangedShipPiece);
	}

	public void SetGold(BigInt g)
	{
		this.mGold = g;
		PUtil.Toss(this.onChangedGold);
	}

	public void PlusPiece(BigInt g)
	{
		this.mPiece += g;
		PUtil.Toss(this.onChangedShipPiece);
	}

	/// <summary>
	/// A positive amount raises onPlusGold with the amount and then onChangedGold, a negative
	/// amount raises only onChangedGold, and zero changes nothing and raises no event.
	/// </summary>
	public void PlusGold(BigInt g)
	{
		if (g > 0)
		{
			this.mGold += g;
			PUtil.Toss(this.onPlusGold, g);
			PUtil.Toss(this.onChangedGold);
		}
		else if (g < 0)
		{
			this.mGold += g;
			PUtil.Toss(this.onChangedGold);
		}
	}

	public void SetJewel(SInt v)
	{
		this.mJewl = v;
		PUtil.Toss(this.onChangedJewl);
	}

	public SInt Jewel
	{
		get
		{
			return this.mJewl;
		}
		set
		{
			// As with Star, a rise from 3 to 8 tosses 5 to ActionPlusJewel before the change event
			// fires.
			if ((int)value > (int)this.mJewl)
			{
				PUtil.Toss(this.ActionPlusJewel, (int)(value - this.mJewl));
			}
			this.mJewl = value;
			PUtil.Toss(this.onChangedJewl);
		}
	}

	public int spinSpeedIndex
	{
		get
		{
			return this.mSpinSpeedIndex;
		}
		set
		{
			this.mSpinSpeedIndex = value;
			PUtil.Toss(this.onChangedSpinSpeedIndex);
		}
	}

	/// <summary>
	/// Reads every saved field with a default for missing keys, so an empty kit yields a new
	/// player: zero currencies, spin speed index 1, empty trooper and skill tables, and the base
	/// ship and spinner indexes. The event hookup comes last, after the counters it updates have
	/// been loaded.
	/// </summary>
	public void Init(PSaveKit kit)
	{
		this.SetGold(new BigInt(kit.GetString(DataKey.PlayerCoin, "0")));
		this.SetJewel(new SInt(kit.GetInt(DataKey.PlayerJewl, 0)));
		this.SetStar(new SInt(kit.GetInt(DataKey.PlayerStar, 0)));
		this.SetPiece(new BigInt(kit.GetString(DataKey.PlayerShipPiece, "0")));
		this.inboundCount = kit.GetInt(DataKey.InboundCount, 0);
		this.spinSpeedIndex = kit.GetInt(DataKey.SpinSpeedIndex, 1);
		this.troopers = kit.GetObject<Dictionary<int, int>>(DataKey.Trooper, new Dictionary<int, int>());
		this.skillUsedTime = kit.GetObject<Dictionary<int, DateTime>>(DataKey.SkillUsedTime, new Dictionary<int, DateTime>());
		this.skillLevel = kit.GetObject<Dictionary<int, int>>(DataKey.SkillLevel, new Dictionary<int, int>());
		// A missing start time defaults to the current PRealDate time, so totalPlaytime starts at
		// zero; both writing and reading use the invariant culture so the string round-trips
		// across device locales.
		this.dateTimeGameStarted = DateTime.Parse(kit.GetString(DataKey.DateTimeGameStarted, PRealDate.Time.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
		this.monsterKillCount = new SInt(kit.GetInt(DataKey.PlayerMonsterKillCount, 0));
		this.meteorGetCount = new SInt(kit.GetInt(DataKey.PlayerStarGetCount, 0));
		this.finishedTutorial = kit.GetBool(DataKey.Tutorial_Finish, false);
		this.timeMacine = kit.GetInt(DataKey.TIME_MACINE, 0);
		this.shipIndex = kit.GetInt(DataKey.SHIP_UPGRADE_SHIP_INDEX, Const.BASE_SHIP_UPGRADE_INDEX);
		this.spinnerIndex = kit.GetInt(DataKey.SHIP_UPGRADE_SPINNER_INDEX, Const.BASE_SPINNER_UPGRADE_INDEX);
		this.hasShipIndex = kit.GetObject<List<int>>(DataKey.SHIP_UPGRADE_HAS_SHIP_INDEX, new List<int>());
		this.hasSpinnerIndex = kit.GetObject<List<int>>(DataKey.SHIP_UPGRADE_HAS_SPINNER_INDEX, new List<int>());
		// Ensures the base ship and base spinner are always listed as owned, even when the saved
		// list is missing or empty.
		if (this.hasShipIndex.Count == 0)
		{
			this.hasShipIndex.Add(Const.BASE_SHIP_UPGRADE_INDEX);
		}
		if (this.hasSpinnerIndex.Count == 0)
		{
			this.hasSpinnerIndex.Add(Const.BASE_SPINNER_UPGRADE_INDEX);
		}
		this.AddEvent();
	}

	/// <summary>
	/// When inbound is true, gold, spin speed, troopers and skill data are written as fresh-start
	/// values, while pieces, jewels, stars, counters, the tutorial flag, upgrades and the start
	/// time carry over. Only the kit changes; the live fields keep their values.
	/// </summary>
	public void Save(PSaveKit kit, bool inboud)
	{
		if (inboud)
		{
			kit.SetString(DataKey.PlayerCoin, "0");
			kit.SetInt(DataKey.SpinSpeedIndex, 1);
			kit.SetObject<Dictionary<int, int>>(DataKey.Trooper, new Dictionary<int, int>());
			kit.SetObject<Dictionary<int, DateTime>>(DataKey.SkillUsedTime, new Dictionary<int, DateTime>());
			kit.SetObject<Dictionary<int, int>>(DataKey.SkillLevel, new Dictionary<int, int>());
		}
		else
		{
			kit.SetString(DataKey.PlayerCoin, this.Gold.ToString());
			kit.SetInt(DataKey.SpinSpeedIndex, this.spinSpeedIndex);
			kit.SetObject<Dictionary<int, int>>(DataKey.Trooper, this.troopers);
			kit.SetObject<Dictionary<int, DateTime>>(DataKey.SkillUsedTime, this.skillUsedTime);
			kit.SetObject<Dictionary<int, int>>(DataKey.SkillLevel, this.skillLevel);
		}
		kit.SetString(DataKey.PlayerShipPiece, this.piece.ToString());
		kit.SetInt(DataKey.PlayerJewl, this.Jewel);
		kit.SetInt(DataKey.PlayerStar, this.Star);
		kit.SetInt(DataKey.InboundCount, this.inboundCount);
		kit.SetInt(DataKey.PlayerMonsterKillCount, this.monsterKillCount);
		kit.SetInt(DataKey.PlayerStarGetCount, this.meteorGetCount);
		kit.SetBool(DataKey.Tutorial_Finish, this.finishedTutorial);
		kit.SetInt(DataKey.TIME_MACINE, this.timeMacine);
		kit.SetInt(DataKey.SHIP_UPGRADE_SHIP_INDEX, this.shipIndex);
		kit.SetInt(DataKey.SHIP_UPGRADE_SPINNER_INDEX, this.spinnerIndex);
		kit.SetObject<List<int>>(DataKey.SHIP_UPGRADE_HAS_SHIP_INDEX, this.hasShipIndex);
		kit.SetObject<List<int>>(DataKey.SHIP_UPGRADE_HAS_SPINNER_INDEX, this.hasSpinnerIndex);
		kit.SetString(DataKey.DateTimeGameStarted, this.dateTimeGameStarted.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Calls RevEvent first so activeEvent is false and the subscription below runs exactly once,
	/// even when Init is called again, which keeps handlers from being added twice.
	/// </summary>
	private void AddEvent()
	{
		this.RevEvent();
		if (!this.activeEvent)
		{
			this.activeEvent = true;
			Monster.ins.onDead += this.OnDeadMonster;
			Meteor.ins.onTouchedMeteor += this.OnTouchedMeteor;
		}
	}

	private void RevEvent()
	{
		if (this.activeEvent)
		{
			this.activeEvent = false;
			// Monster or Meteor may already be gone during teardown, so each unsubscribe is
			// skipped when its instance is null.
			if (Monster.ins != null)
			{
				Monster.ins.onDead -= this.OnDeadMonster;
			}
			if (Meteor.ins != null)
			{
				Meteor.ins.onTouchedMeteor -= this.OnTouchedMeteor;
			}
		}
	}

	/// <summary>
	/// Builds a new SInt from the incremented int and assigns it through the setter, so
	/// onChangedMonsterKill fires.
	/// </summary>
	private void OnDeadMonster()
	{
		this.monsterKillCount = new SInt((int)this.monsterKillCount + 1);
	}

	private void OnTouchedMeteor()
	{
		this.meteorGetCount = new SInt((int)this.meteorGetCount + 1);
	}

	public SInt monsterKillCount
	{
		get
		{
			return this.mMonsterKillCount;
		}
		set
		{
			this.mMonsterKillCount = value;
			PUtil.Toss(this.onChangedMonsterKill);
		}
	}

	public SInt meteorGetCount
	{
		get
		{
			return this.mStarGetCount;
		}
		set
		{
			this.mStarGetCount = value;
			PUtil.Toss(this.onChangedStarGetCount);
		}
	}

	public SInt inboundCount
	{
		get
		{
			return this.mInboundCount;
		}
		set
		{
			this.mInboundCount = value;
			PUtil.Toss(this.onChangedInboundCount);
		}
	}

	/// <summary>
	/// Counts the fighter-category skills in DicSkill.dicData and how many of them have reached
	/// maxLevel according to GameLevel.SkillLevel. It returns true when every one has, which also
	/// holds when there are no fighter skills (0 &gt;= 0).
	/// </summary>
	public bool AllSkillMaster()
	{
		int fighterSkillCount = 0;
		int masteredCount = 0;
		foreach (KeyValuePair<int, InfoSkill> pair in DicSkill.dicData)
		{
			if (pair.Value.Category.Equals(Const.CATEGORY_FIGHTER))
			{
				fighterSkillCount++;
				int maxLevel = pair.Value.maxLevel;
				int level = GameLevel.SkillLevel(pair.Value.index);
				if (level >= maxLevel)
				{
					masteredCount++;
				}
			}
		}
		return masteredCount >= fighterSkillCount;
	}

	private List<int> GetAllSkill()
	{
		List<int> list = new List<int>();
		foreach (KeyValuePair<int, InfoSkill> pair in DicSkill.dicData)
		{
			if (pair.Value.Category.Equals(Const.CATEGORY_FIGHTER))
			{
				list.Add(pair.Value.index);
			}
		}
		return list;
	}

	/// <summary>
	/// Compares the number of skillLevel entries with a level above zero against the number of
	/// fighter skills from GetAllSkill; entries at level 0 or below are not counted.
	/// </summary>
	public bool HasSkillAll()
	{
		List<int> allSkill = this.GetAllSkill();
		int ownedCount = 0;
		foreach (KeyValuePair<int, int> pair in this.skillLevel)
		{
			if (pair.Value > 0)
			{
				ownedCount++;
			}
		}
		return ownedCount == allSkill.Count;
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException if the index is already in either table, so call
	/// this only for a skill not yet owned. The skill starts at level 1 with its used time set to
	/// now.
	/// </summary>
	public void AddSkill(int index)
	{
		this.skillUsedTime.Add(index, PRealDate.Time);
		this.skillLevel.Add(index, 1);
		PUtil.Toss(this.onBuySkill);
	}

	public void UpgradeSkill(int index, int level)
	{
		this.skillLevel[index] = level;
		PUtil.Toss(this.onUpgradeSkill);
	}

	public bool HasTrooper(int index)
	{
		return this.troopers.ContainsKey(index);
	}

	/// <summary>
	/// The indexer throws KeyNotFoundException for an index not in troopers, so check HasTrooper
	/// first.
	/// </summary>
	public int GetTrooperLevel(int index)
	{
		return this.troopers[index];
	}

	public void SetTrooperLevel(int index, int lv)
	{
		this.troopers[index] = lv;
		PUtil.Toss(this.onUpgradeTrooper);
	}

	/// <summary>
	/// New troopers start at GameSetting.BASE_TROOPER_LV, and adding an index that is already
	/// present throws.
	/// </summary>
	public void AddTrooper(int index)
	{
		this.troopers.Add(index, GameSetting.BASE_TROOPER_LV);
		PUtil.Toss(this.onBuyTrooer);
	}

	/// <summary>
	/// Counts troopers at the given level or higher; for example, levels {3, 5, 1} with level 3
	/// gives 2.
	/// </summary>
	public int GetTrooperCountOfLevel(int level)
	{
		int count = 0;
		foreach (KeyValuePair<int, int> pair in this.troopers)
		{
			if (pair.Value >= level)
			{
				count++;
			}
		}
		return count;
	}

	public TimeSpan totalPlaytime
	{
		get
		{
			// Measured as the wall-clock span from dateTimeGameStarted to the current PRealDate
			// time, not accumulated per session.
			return PRealDate.Time - this.dateTimeGameStarted;
		}
	}

	/// <summary>
	/// Reads the play time that SaveManager stamps under SAVEMANAGER_DATETIME. An empty or
	/// unparsable string is swallowed by the catch and yields TimeSpan.Zero.
	/// </summary>
	public static TimeSpan GetTotalPlayTime(PSaveKit kit)
	{
		TimeSpan result = default(TimeSpan);
		try
		{
			result = TimeSpan.Parse(kit.GetString(DataKey.SAVEMANAGER_DATETIME, string.Empty));
		}
		catch
		{
		}
		return result;
	}

	public bool finishedTutorial;

	/// <summary>
	/// True while OnDeadMonster and OnTouchedMeteor are subscribed; it guards against subscribing
	/// twice or unsubscribing when nothing is hooked.
	/// </summary>
	private bool activeEvent;

	public Action onChangedShipPiece;

	public Action onChangedGold;

	public Action onChangedStar;

	public Action onChangedJewl;

	public Action<BigInt> onPlusGold;

	public Action<int> ActionPlusJewel;

	public Action<int> ActionPlusStar;

	private BigInt mPiece;

	private BigInt mGold;

	private SInt mJewl;

	private SInt mStar;

	public SInt timeMacine;

	public Action onChangedSpinSpeedIndex;

	private int mSpinSpeedIndex;

	public Dictionary<int, int> troopers;

	public Action onChangedMonsterKill;

	public Action onChangedStarGetCount;

	public Action onChangedInboundCount;

	private SInt mMonsterKillCount = new SInt(0);

	private SInt mStarGetCount = new SInt(0);

	private SInt mInboundCount;

	public Action onBuySkill;

	public Action onUpgradeSkill;

	public Dictionary<int, DateTime> skillUsedTime;

	public Dictionary<int, int> skillLevel;

	public Action onBuyTrooer;

	public Action onUpgradeTrooper;

	public DateTime dateTimeGameStarted;
}
