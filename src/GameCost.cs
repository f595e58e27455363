using UnityEngine;



public class GameCost
{
	// 스킬 구매시 스킬 1레벨 비용
	public static BigInt Skill_BuyCost(int index)
	{
		return Skill_BuyCost(DicSkill.Data(index));
	}
	public static BigInt Skill_BuyCost(InfoSkill info)
	{
		return info.costTable[0];
	}

	// 스킬 업그레이드 예상 비용
	public static BigInt Skill_Upgrade_Expect(InfoSkill info, int currentLevel, int upgradeAbleCount)
	{
		BigInt cost = new BigInt(0);

		for (int i = 0; i < upgradeAbleCount; i++)
		{
			// Level L is priced at costTable[L-1], the same as Skill_Upgrade; from level 3, two
			// upgrades add entries 3 and 4.
			cost += info.costTable[currentLevel + i + 1 - 1];
		}

		return cost;
	}

	// 실제 스킬 업그레이드 비용
	public static BigInt Skill_Upgrade(InfoSkill info, int lv)
	{
		return info.costTable[lv - 1];
	}


	// 별 구매
	public static int Star_BuyCost(int index)
	{
		InfoStar info = DicStar.Data(index);
		return info.cost;
	}


	// 별 업그레이드 가격
	public static int Star_UpgradeCost(int index)
	{
		InfoStar info = DicStar.Data(index);
		int level = StarManager.ins.Level(index);

		// Linear growth: cost 10, increase 5 at level 2 gives 20.
		return info.cost + info.costIncrease * level;
	}



	// 상점
	public static float Shop(int index)
	{
		return Shop(DicShop.Data(index));
	}

	public static float Shop(InfoShop info)
	{
		return info.cost;
	}


	// 상점 업그레이드 가격
	public static float ShopItem(int index)
	{
		InfoShop info = DicShop.Data(index);

		return info.cost;
	}


	// 포지션 우주선에 대한 비용	
	public static BigInt ShipWeaponUpgradeCost(InfoSpinAtk infoSpinAtk)
	{
		BigInt infoCost = infoSpinAtk.baseCost;
		return ShipWeaponCost(infoCost);
	}

	// 포지션 무기에 대한 비용
	public static BigInt SpinWeaponAtkCost(InfoSpinAtk infoSpinAtk, int level)
	{
		// 업그레이드 원가
		BigInt infoCost = infoSpinAtk.baseCost + infoSpinAtk.increaseCost * level;
		

		return ShipWeaponCost(infoCost);
	}

	static BigInt ShipWeaponCost(BigInt cost)
	{
		// 함선 강화 비용이 n% 감소.
		if (TrooperPassive.ins.fighterUpgradeCostDownPersent > 0.0f)
		{
			// Integer percent cut; the discount applies only when the passive is above zero.
			BigInt discount = cost * ((BigInt)TrooperPassive.ins.fighterUpgradeCostDownPersent) / (BigInt)100;
			cost -= discount;
		}

		return cost;
	}



	public static BigInt WeaponAtkUpgradeCost() {
		InfoSpinAtk info = DicSpinAtk.Data(Ship.ins.spinAtkIndex);

		return SpinWeaponAtkCost(info, 1);
	}


	// index는 증가한 index값이다.
	// 기존 PlayerInfo.spinSpeedIndex 값에서 + 1을 해서 넘겨줘야한다
	public static BigInt WeaponSpeedUpgradeCost(int upgradeIndex)
	{
		return DicSpinSpeed.Data(upgradeIndex).cost;
	}

	public static BigInt WeaponSpeedUpgradeCost()
	{
		// Prices the next index, as the overload above asks.
		return WeaponSpeedUpgradeCost(PlayerInfo.Ins.spinSpeedIndex + 1);
	}

	// InfoShip
	public static PaymentInfo ShipUpgrade(InfoShipUpgrade infoShipUpgrade)
	{
		return new PaymentInfo()
		{
			star = 0,
			gem = (int)infoShipUpgrade.gem,
			gold = infoShipUpgrade.gold,
			piece = infoShipUpgrade.piece,
		};
	}

	// InfoSpinner
	public static PaymentInfo SpinnerUpgrade(InfoSpinnerUpgrade infoSpinnerUpgrade)
	{
		return new PaymentInfo()
		{
			star = 0,
			gem = (int)infoSpinnerUpgrade.gem,
			gold = infoSpinnerUpgrade.gold,
			piece = infoSpinnerUpgrade.piece,
		};
	}


	// 트루퍼 구매 비용
	public static BigInt Cost_Trooper_Buy(int index)
	{
		return DicTrooper.Data(index).costTable[0];
	}


}
