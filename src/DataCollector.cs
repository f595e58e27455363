/*
 * Init reads the totals from the save kit and then subscribes to PlayerInfo gains, each of which
 * adds to its running total. Save writes the totals back under the DataCollector keys. The
 * addEvent flag keeps the subscription to a single one and lets OnDestroy remove only what was
 * added.
 */
using UnityEngine;

/// <summary>
/// Keeps lifetime gold, jewel and star totals that are saved, fed by PlayerInfo events.
/// </summary>
public class DataCollector : MonoBehaviour {

	public static DataCollector ins { get; private set; }

	void Awake() {
		ins = this;
	}

	void OnDestroy() {
		if (ins == this) {
			ins = null;
		}
		RevEvent();
	}

	public void Init(PSaveKit kit) {
		LoadData(kit);
		AddEvent();
	}
	
	bool addEvent;
	void AddEvent() {
		if (!addEvent) {
			addEvent = true;

			PlayerInfo.Ins.onPlusGold += OnGoldPlus;
			PlayerInfo.Ins.ActionPlusJewel += OnJewelPlus;
			PlayerInfo.Ins.ActionPlusStar += OnStarPlus;
		}
	}

	void RevEvent() {
		if (addEvent) {
			addEvent = false;

			if (PlayerInfo.Ins != null) {
				PlayerInfo.Ins.onPlusGold -= OnGoldPlus;
				PlayerInfo.Ins.ActionPlusJewel -= OnJewelPlus;
				PlayerInfo.Ins.ActionPlusStar -= OnStarPlus;
			}
		}
	}

	void LoadData(PSaveKit data) {
		// Gold is a BigInt, so it is stored as text; a missing entry reads as "0".
		mAmountGold = new BigInt(data.GetString(DataKey.DataCollector_AmountGold, "0"));
		mAmountJewel = data.GetInt(DataKey.DataCollector_AmountJewel, 0);
		mAmountStar = data.GetInt(DataKey.DataCollector_AmountStar, 0);
	}

	public void Save(PSaveKit data, bool inbound) {
		data.SetString(DataKey.DataCollector_AmountGold, mAmountGold.ToString());
		data.SetInt(DataKey.DataCollector_AmountJewel, mAmountJewel);
		data.SetInt(DataKey.DataCollector_AmountStar, mAmountStar);
	}

	int mAmountJewel;
	int mAmountStar;

	BigInt mAmountGold = 0;

	void OnGoldPlus(BigInt v) {
		mAmountGold += v;
	}

	void OnJewelPlus(int v) {
		mAmountJewel += v;
	}

	void OnStarPlus(int v) {
		mAmountStar += v;
	}

	enum DataCollectType
	{
		MonsterKill = 1,
		GoldGet = 2,
		JewelGet = 3,
		StarGet = 4,
		MeteorGet = 5,
	}

	/// <summary>
	/// Gold in units of 10000 for a leaderboard, taken from the BigInt's text parsed as a double:
	/// 250000 gold gives 25. If parsing throws, long.MaxValue is returned.
	/// </summary>
	public long AmountGoldForLeaderboard {
		get {
			double v = 0;

			try { 
				v= double.Parse((mAmountGold / 10000).ToString());
				return (long)v;
			}
			catch {
				return long.MaxValue;
			}
		}
	}

	public long AmountJewel{
		get{
			return mAmountJewel;
		}
	}

	public long AmountStar {
		get { return mAmountStar; }
	}
}
