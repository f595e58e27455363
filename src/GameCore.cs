/*
 * A MonoBehaviour singleton that turns gameplay requests such as hits, purchases, upgrades and
 * rewards into calls on other singletons like Monster, Ship, PlayerInfo, SkillManager and
 * TrooperManager. Hits pass a DamageInfo through Monster.Damaged by reference, then run the screen
 * shake and damage scroll from the flags it carries. Most purchase methods check a price against a
 * PlayerInfo balance, deduct it, apply the change, and report a ResultBox through
 * PUtil.Toss(onFinish, ...). Multi-level upgrades first clamp the requested count with an
 * UpgradeAbleCount method, then pay level by level until gold runs out and commit only the highest
 * level paid. The fever purchase goes through in-app billing and keeps its callback and deferred
 * state in fields between calls.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


// GameManager 보다 하위에 있으며 하위 클래스들을 참조한다.
// 게임과 연관되듯 보이더라도 직접 해당 기능을 구현하지 말 것
// 최대한 하위 클래스에 일 떠맡길 것

public class GameCore : MonoBehaviour
{
	/// <summary>
	/// Holds the most recently awakened instance and is null before Awake and after OnDestroy, so
	/// static callers must run inside that window.
	/// </summary>
	public static GameCore ins { get; private set; }
	void Awake()
	{
		ins = this;
	}

	void OnDestroy()
	{
		ins = null;
	}


	// 몬스터 때리기.
	// 우주선 공격. 우주선 스킬
	public void MonsterHit(DamageInfo dmgInfo)
	{
		// Damaged takes dmgInfo by ref, so the two effect steps below read the flags as Damaged
		// left them.
		DamagedType type = Monster.ins.Damaged(ref dmgInfo);

		ProcessCriticalDamageEffect(dmgInfo);
		ProcessDmamgeScroll(dmgInfo);
	}



	// 메인 총알 발사하여 때리기
	public void HitMissile(Missile missile, DamageInfo dmgInfo)
	{
		DamagedType type = Monster.ins.Damaged(ref dmgInfo);

		ProcessCriticalDamageEffect(dmgInfo);
		ProcessDmamgeScroll(dmgInfo);

		// Only a normal or critical hit destroys the missile; any other result type sends it away
		// as deflected by defence.
		if (type == DamagedType.CriticalHit || type == DamagedType.NormalHit)
			missile.DestroyByHit(type);
		else
			missile.GoAwayByDefence();
	}


	void ProcessDmamgeScroll(DamageInfo dmgInfo)
	{
		if (dmgInfo.needDamageScroll)
		{

			UiDamageScroll.ins.Play(dmgInfo);
		}
	}


	void ProcessCriticalDamageEffect(DamageInfo dmgInfo)
	{
		// 크리티컬 데미지 효과 화면 흔들기
		if (dmgInfo.changedCriticalDamage)
			PGameCam.ins.ShakeCam.PlayShakeWorldLarge();
	}


	////////////////////////////////////////////////////////
	// 업그레이드 할 수 있는 개수 반환
	public int UpgradeAbleCount_SpinAtk(int wantCount)
	{
		// 한번에 1번만 구입 가능
		if (wantCount == 1)
			return wantCount;

		// 다음 레벨이 레벨업이라면
		if (isNextLevelChangeWeapon == true)
			return 1;

		// Reached only when more than one upgrade is wanted and the next step stays on the current
		// weapon; a step that changes weapon is sold alone.
		InfoSpinAtk info = DicSpinAtk.Data(Ship.ins.spinAtkIndex);
		int currentNoChangeLevel = Ship.ins.spinAtkIncrease;
		// Example: maxLevel 5 with increase 2 leaves 3, so wantCount 10 gives 3 and wantCount 2 gives 2.
		int maxUpgradeCount = info.maxLevel - currentNoChangeLevel;

		return Mathf.Min(maxUpgradeCount, wantCount);
	}


	public int UpgradeAbleCount_SpinSpeed(int wantCount)
	{
		// Caps the request at the steps left below DicSpinSpeed.MaxLevel: MaxLevel 50, index 48
		// and wantCount 10 give 2.
		int result = Mathf.Min(DicSpinSpeed.MaxLevel - PlayerInfo.Ins.spinSpeedIndex, wantCount);
		return result;
	}



	/// <summary>
	/// Same clamp for skills with the current level supplied by the caller: maxLevel 10, level 7
	/// and wantCount 5 give 3.
	/// </summary>
	public int UpgradeAbleCount_Skill(InfoSkill info, int level, int wantCount)
	{
		int infoMaxLv = info.maxLevel;
		int gap = infoMaxLv - level;
		return Mathf.Min(gap, wantCount);
	}



	/// <summary>
	/// Looks one step ahead of the ship's current increase: an increase of 5 tests 6, so the next
	/// purchase changes weapon.
	/// </summary>
	public bool isNextLevelChangeWeapon
	{
		get
		{
			return IsLevelChangeWeapon(Ship.ins.spinAtkIncrease + 1);
		}
	}

	/// <summary>
	/// An increase of 6 or more marks a weapon change rather than a strengthening step, so 0
	/// through 5 are steps within one weapon.
	/// </summary>
	public bool IsLevelChangeWeapon(int increase)
	{
		if (increase >= 6)
			return true;
		
		return false;
	}



	// MAX 레벨일 경우 true 아닐경우 false
	// 무기공격력 강화
	public bool isMaxLevelSpinAtk
	{
		get
		{
			int spinAtkIndex = Ship.ins.spinAtkIndex;
			int spinAtkIncrease = Ship.ins.spinAtkIncrease;
			// Maxed only when the increase has reached 5 on an index at or past
			// DicSpinAtk.MaxLevel; increase 5 on a lower index still allows the weapon-change
			// step.
			if (spinAtkIncrease >= 5
				&& spinAtkIndex >= DicSpinAtk.MaxLevel)
				 return true;
				
			return false;
		}
	}

	// MAX 레벨일 경우 true 아닐경우 false
	// 무기 공격속도 강화
	public bool isMaxLevelSpinSpeed
	{
		get
		{
			int index = PlayerInfo.Ins.spinSpeedIndex;
			if (index >= DicSpinSpeed.MaxLevel)
				return true;

			return false;
		}
	}


	/// <summary>
	/// Parameter form of the property above, for testing an index that has not yet been written to
	/// PlayerInfo.
	/// </summary>
	public bool IsMaxLevelSpinSpeed(int index)
	{
		if (index >= DicSpinSpeed.MaxLevel)
			return true;

		return false;
	}



	/// <summary>
	/// Predicts the state after one more step: index 2 with increase 5 becomes index 3 with
	/// increase 0, while index 2 with increase 3 becomes index 2 with increase 4.
	/// </summary>
	public DataSpinAtk NextSpinAtkData()
	{
		DataSpinAtk result = new DataSpinAtk();

		if (isNextLevelChangeWeapon)
		{
			result.index = Ship.ins.spinAtkIndex + 1;
			result.increase = 0;
		}
		else
		{
			result.index = Ship.ins.spinAtkIndex;
			result.increase = Ship.ins.spinAtkIncrease + 1;
		}

		return result;
	}


	/// <summary>
	/// Changes nothing and succeeds only while the skill is cooling down; ResetCooldownAt does not
	/// repeat this test.
	/// </summary>
	public ResultBox ResetCooldownAtTest(int skillIndex)
	{
		ResultBox rbox = new ResultBox();
		rbox.SetSuccess(GameResult.Success);
		// 재사용 쿨타임이 남아있으면 초기화 가능
		if (SkillManager.ins.IsCooldown(skillIndex) == false) {
			rbox.SetFail(GameResult.Fail, Msg.ALREADY_CAN_ABLETO_USE_SKILL);
			return rbox;
		}

		return rbox;
	}

	// 쿨다운 초기화
	public void ResetCooldownAt(int skillIndex, System.Action<ResultBox> onFinish)
	{
		// Reports success unconditionally after the reset and charges nothing.
		ResultBox rbox = new ResultBox();
		rbox.SetSuccess(GameResult.Success);

		SkillManager.ins.ResetCooldownAt(skillIndex);
		PUtil.Toss(onFinish, rbox);
	}



	/////////////////////////////
	/// 구매
	/////////////////////////////
	// 젬지불해 스킬 구매
	public void BuyJewelSkill(InfoShop info, System.Action<ResultBox> onFinish)
	{
		// Dispatches on the shop entry's subCategory string; any other value falls to default,
		// where onFinish is never called.
		switch (info.subCategory)
		{
			// 쿨타임 초기화
			case "reset_skill":
				BuyJewelSkill_ResetCooldown(info, onFinish);
				break;

			// 자동으로 젬
			case "auto_special":
				BuyJewelSkill_AutoJewl(info, onFinish);
				break;

			default:
				break;
		}
	}


	// 자동 잼 스킬
	void BuyJewelSkill_AutoJewl(InfoShop info, System.Action<ResultBox> onFinish)
	{
		// The Javis test result alone decides whether jewels are deducted; on success the skill is
		// activated and the full state saved before the result is reported.
		ResultBox rbox = Javis.ins.Test_Use_JemAutoSpin();
		if (rbox.isSuccess)
		{
			// The shop price is a float and is truncated to int before it is deducted.
			int cost = (int)GameCost.Shop(info);
			PlayerInfo.Ins.Jewel -= cost;
			Skill_AutoJewl.ins.Active();

            SaveManager.ins.Save();
		}


		PUtil.Toss(onFinish, rbox);
	}


	// 쿨타임 초기화
	void BuyJewelSkill_ResetCooldown(InfoShop info, System.Action<ResultBox> onFinish)
	{
		// Same test, charge, apply and save order as the auto-jewel purchase, but resets the
		// cooldown of every skill.
		ResultBox rbox = Javis.ins.Test_ResetCooldown();
		if (rbox.isSuccess)
		{
			int cost = (int)GameCost.Shop(info);
			PlayerInfo.Ins.Jewel -= cost;
			SkillManager.ins.ResetCooldownAll();

            SaveManager.ins.Save();
		}


		PUtil.Toss(onFinish, rbox);
	}



	void Buy_Skill(InfoBase info, System.Action<ResultBox> onFinish)
	{
		ResultBox rbox = new ResultBox();

		// 1. 인포 정보를 읽어 실제 필요한 재화를 가져온다.
		BigInt cost = GameCost.Skill_BuyCost((InfoSkill)info);
		// Buying charges costTable[0], the level-one price, then registers the skill with
		// SkillManager at its resolved level and next regen time.
		if (PlayerInfo.Ins.Gold >= cost)
		{
			// 2. 실제 적용시킨다. (재화 지불)
			PlayerInfo.Ins.PlusGold(-cost);
			PlayerInfo.Ins.AddSkill(info.index);
			// 3. 성공결과를 리턴한다.
			int level = GameLevel.SkillLevel(info.index);

			System.DateTime regenTime = GameETC.SkillNextAbleTime(info.index);
			SkillManager.ins.InitSkill(info.index, level, regenTime);

			rbox.SetSuccess(GameResult.Success, FixMsg.Success);
		}
		else
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_LackGold);
		}

		PUtil.Toss(onFinish, rbox);
	}


	// 탁구채
	public void BuyPingpongBreak(System.Action<ResultBox> onFinish)
	{
		// Price and reward both come from the fixed shop entry Const.INDEX_SHOP_PINGPONG; the
		// float cost is truncated to int before the comparison.
		InfoShop info = DicShop.Data(Const.INDEX_SHOP_PINGPONG);
		ResultBox rbox = new ResultBox();

		int cost = (int)info.cost;

		if ((int)PlayerInfo.Ins.Jewel < cost)
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_LackJewel);
			PUtil.Toss(onFinish, rbox);
			return;
		}

		PlusJewelByShop(-cost);

		BreakPingPongStick.ins.Active(info.reward);
		rbox.SetSuccess(GameResult.Success, FixMsg.Success);
		PUtil.Toss(onFinish, rbox);
	}


	// 팔아서 얻는 젬
	public void PlusJewelByShop(int jewel)
	{
		// A negative amount spends jewels, as BuyPingpongBreak passes -cost.
		PlayerInfo.Ins.Jewel += jewel;
	}


	// 그외 다른 지점에서 오는 젬
	public void PlusJewel(int jewel)
	{
		PlayerInfo.Ins.Jewel += jewel;
	}

	public void PlusStar(int v)
	{
		PlayerInfo.Ins.Star += v;
	}

	public void PlusPiece(int v)
	{
		PlayerInfo.Ins.PlusPiece(new BigInt(v));
	}

	public void PlusGold(int v)
	{
		PlayerInfo.Ins.PlusGold(new BigInt(v));
	}


	// 타임머신
	public void PlusTimeMachine(int n)
	{
		PlayerInfo.Ins.timeMacine += n;
	}



	// 스피너 바꾸기
	public static void ChangeSpinner(int index)
	{
		// After storing the index, recomputes spin speed, fever recovery and blaster recovery for
		// the new spinner.
		PlayerInfo.Ins.spinnerIndex = index;
		Ship.ins.SetBlade(PlayerInfo.Ins.shipIndex, index);
		Ship.ins.CalcSpinSpeed();
		FeverManager.ins.CalcFeverRecovery();
		SideWinder.ins.CalcBlasterRecovery();
	}


	// 우주선 바꾸기
	public static void ChangeShip(int index)
	{
		InfoShipUpgrade info = DicShipUpgrade.Data(index);
		PlayerInfo.Ins.shipIndex = index;
		// After the ship is set, ship damage and spin speed and the troopers' damage and attack
		// speed are recalculated.
		Ship.ins.SetShip(index);
		Ship.ins.CalcDamage();
		Ship.ins.CalcSpinSpeed();
		TrooperManager.ins.CalcDamageAll();
		TrooperManager.ins.CalcAtkSpd();

		
	}



	// 별을 주고 업그레이드
	// rbox.SetSuccress. rbox.SetFail
	// result.msg도 세팅됨
	public static ResultBox BuySpinnerAndEquip(int index)
	{
		// Starts as success but is replaced by GmCheck's result below, so a passing check returns
		// that box rather than this one.
		ResultBox rbox = new ResultBox();
		rbox.SetSuccess(GameResult.Success, FixMsg.Success);

		// Owning the spinner already fails before any price is read or paid.
		if (PlayerInfo.Ins.hasSpinnerIndex.Contains(index) == true)
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_AlreadyHave);
			return rbox;
		}

		// 구매 팅팅이 비용 지불
		InfoSpinnerUpgrade info = DicSpinnerUpgrade.Data(index);
		PaymentInfo payInfo = GameCost.SpinnerUpgrade(info);

		// 1. 지불 가능한지 검사
		rbox = GmCheck.CheckPaymentInfo(payInfo);
		if (rbox.isFail == true)
			return rbox;

		// 지불
		GmPay.Pay(payInfo);

		// 업그레이드
		// 3. 구매 성공했으니, 팅팅이 추가
		PlayerInfo.Ins.hasSpinnerIndex.Add(index);

		// 4. index 팅팅이 착용
		ChangeSpinner(index);

		// Saved only after payment, ownership and equipping are all applied; the early returns
		// above change nothing and save nothing.
		SaveManager.ins.Save();
		return rbox;
	}


	// 별을 주고 업그레이드
	// rbox.SetSuccress. rbox.SetFail
	// result.msg도 세팅됨
	public static ResultBox BuyShipAndEquip(int index)
	{
		ResultBox rbox = new ResultBox();
		rbox.SetSuccess(GameResult.Success, FixMsg.Success);

		// Same flow as BuySpinnerAndEquip, using the ship tables and ChangeShip.
		if (PlayerInfo.Ins.hasShipIndex.Contains(index) == true)
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_AlreadyHave);
			return rbox;
		}

		InfoShipUpgrade info = DicShipUpgrade.Data(index);
		PaymentInfo payInfo = GameCost.ShipUpgrade(info);

		// 1. 지불 가능한지 검사
		rbox = GmCheck.CheckPaymentInfo(payInfo);
		if (rbox.isFail == true)
			return rbox;

		// 지불
		GmPay.Pay(payInfo);

		// 업그레이드
		// 3. 구매 성공했으니, 추가
		PlayerInfo.Ins.hasShipIndex.Add(index);

		// 4. index 착용
		ChangeShip(index);

		SaveManager.ins.Save();
		return rbox;
	}







	// 별 구매
	public void Star_Buy(int index, System.Action<ResultBox> onFinish)
	{
		InfoStar info = DicStar.Data(index);
		ResultBox rbox = new ResultBox();


		// A first purchase costs the flat InfoStar.cost; later levels go through Star_UpgradeCost.
		int cost = GameCost.Star_BuyCost(index);
		if ((int)PlayerInfo.Ins.Star < cost)
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_LackStar);
			PUtil.Toss(onFinish, rbox);
			return;
		}


		// 결제
		PlayerInfo.Ins.Star -= cost;

		StarManager.ins.OpenSkill(index);
		UpdateValueByStar(index);

		rbox.SetSuccess(GameResult.Success, FixMsg.Success);
		PUtil.Toss(onFinish, rbox);
	}


	// 별 레벨업
	public void Star_Upgrade(int index, System.Action<ResultBox> onFinish)
	{
		InfoStar info = DicStar.Data(index);
		ResultBox rbox = new ResultBox();


		// Star_UpgradeCost adds costIncrease per current level: cost 10 and costIncrease 5 at
		// level 3 give 25 stars.
		int cost = GameCost.Star_UpgradeCost(index);
		if ((int)PlayerInfo.Ins.Star < cost)
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_LackStar);
			PUtil.Toss(onFinish, rbox);
			return;
		}


		// 결제
		PlayerInfo.Ins.Star -= cost;

		StarManager.ins.UpgradeSkill(index);
		UpdateValueByStar(index);

		rbox.SetSuccess(GameResult.Success, FixMsg.Success);
		PUtil.Toss(onFinish, rbox);
	}


	/// <summary>
	/// Only the fighter attack star updates a cached value here; other star indexes change nothing
	/// immediately.
	/// </summary>
	void UpdateValueByStar(int index)
	{
		switch(index)
		{
			// 데미지
			case Const.STAR_SKILL_FIGHTER_ATK_UP:
				Ship.ins.CalcDamage();
				break;

			default:
				break;
		}
	}



	// 젬 상품 구매
	public void ExchangeJewelToGold(InfoShop info, System.Action<ResultBox> onFinish)
	{
		ResultBox rbox = new ResultBox();

		// The payout is Monster.ins.monsterGold times info.reward, so monsterGold 200 with reward
		// 30 grants 6000 gold.
		if ((int)PlayerInfo.Ins.Jewel < info.cost)
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_LackJewel);
			PUtil.Toss(onFinish, rbox);
			return;
		}


		PlayerInfo.Ins.Jewel -= (int)info.cost;		// 구매

		// 우리가 봤을때 적당한 골드
		PlayerInfo.Ins.PlusGold(Monster.ins.monsterGold * info.reward);

		rbox.SetSuccess(GameResult.Success, FixMsg.Success);
		PUtil.Toss(onFinish, rbox);
	}



	// 구매 또는 상승
	public void BuyOrUpgrade(InfoBase info, int upgradeTime, System.Action<ResultBox> onFinish)
	{
		// Upgrade branches clamp upgradeTime with the matching UpgradeAbleCount method before the
		// paying loop; an unowned skill ignores upgradeTime and is bought at level one. Other item
		// types never call onFinish.
		switch (info.type)
		{
			case EItemType.WeaponAtk:
				upgradeTime = GameCore.ins.UpgradeAbleCount_SpinAtk(upgradeTime);
				Upgrade_WeaponAtk(info, upgradeTime, onFinish);
				break;

			case EItemType.WeaponSpeed:
				upgradeTime = GameCore.ins.UpgradeAbleCount_SpinSpeed(upgradeTime);
				Upgrade_WeaponSpeed(info, upgradeTime, onFinish);
				break;

			// 구매
			case EItemType.SKill:
				if (GmCheck.HasSkill((int)info.index).Equals(true))
				{
					int currentLevel = GameLevel.SkillLevel(info.index);

					upgradeTime = GameCore.ins.UpgradeAbleCount_Skill((InfoSkill)info, currentLevel, upgradeTime);
					Upgrade_Skill((InfoSkill)info, upgradeTime, onFinish);
				}
				else
				{
					Buy_Skill(info, onFinish);
				}
				break;

			default:
				break;
		}
	}






	/// 트루퍼
	public void BuyTrooper(int index, System.Action<ResultBox> onFinish)
	{
		ResultBox rbox = new ResultBox();

		// On a successful purchase the passives are set and recomputed and the dependent values
		// refreshed before TrooperManager adds the trooper at its level.
		if (PlayerInfo.Ins.HasTrooper(index))
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_AlreadyHave);
		}
		else
		{
			// 구매함
			BigInt cost = GameCost.Cost_Trooper_Buy(index);
			if (PlayerInfo.Ins.Gold >= cost)
			{
				PlayerInfo.Ins.PlusGold(-cost);
				PlayerInfo.Ins.AddTrooper(index);
				int level = PlayerInfo.Ins.GetTrooperLevel(index);

				// 패시브 값 재설정
				TrooperPassive.ins.SetTrooperPassiveValue(index, level);
				TrooperPassive.ins.CalcTrooperPassiveValueAll();
				ChangedTrooperEffectValue();

				// 패시브 값 재계산
				TrooperManager.ins.AddTrooper(index, level);


				rbox.SetSuccess(GameResult.Success, FixMsg.Success);
			}
			else
			{
				rbox.SetFail(GameResult.Fail, Msg.Error_LackGold);
			}
		}

		PUtil.Toss(onFinish, rbox);
	}




	/// <summary>
	/// Shared refresh step run after trooper passives are recomputed in BuyTrooper and
	/// UpgradeTrooper.
	/// </summary>
	public void ChangedTrooperEffectValue()
	{
		Ship.ins.CalcDamage();
		Ship.ins.CalcSpinSpeed();
		TrooperManager.ins.CalcDamageAll();
	}



	// trooper 업그레이드
	public void UpgradeTrooper(int index, int upgradeTime, System.Action<ResultBox> onFinish)
	{
		ResultBox rbox = new ResultBox();

		int level = PlayerInfo.Ins.GetTrooperLevel(index);
		InfoTrooper info = DicTrooper.Data(index);
		int infoMaxLevel = info.maxLevel;
		// Clamps to the levels left: level 8, maxLevel 10 and upgradeTime 5 give 2 iterations,
		// each paying for one level and stopping at the first level that can't be afforded.
		int changedUpTime = Mathf.Min(upgradeTime, infoMaxLevel - level);
		int successCount = 0;
		int successedLevel = level;

		for (int i = 0; i < changedUpTime; i++)
		{
			int wantUpgradeLv = level + i + 1;
			BigInt cost = Cost_TrooperLv(info, wantUpgradeLv);
			if (PlayerInfo.Ins.Gold >= cost)
			{
				PlayerInfo.Ins.PlusGold(-cost);
				successCount += 1;
				successedLevel = wantUpgradeLv;
			}
			else
			{
				break;
			}
		}



		// Levels, passives and the live trooper are written once with the highest level paid,
		// after the loop.
		if (successCount > 0)
		{
			PlayerInfo.Ins.SetTrooperLevel(index, successedLevel);
			TrooperPassive.ins.SetTrooperPassiveValue(index, successedLevel);
			TrooperPassive.ins.CalcTrooperPassiveValueAll();
			ChangedTrooperEffectValue();

			TrooperManager.ins.UpgradeLv(index, successedLevel);

			rbox.SetSuccess(GameResult.Success, FixMsg.Success);
		}
		else
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_LackGold);
		}

		PUtil.Toss(onFinish, rbox);
	}



	/////////////////////////////////////////




	// 무기 공격력 업그레이드
	void Upgrade_WeaponAtk(InfoBase info, int upgradeTime, System.Action<ResultBox> onFinish)
	{
		ResultBox rbox = new ResultBox();

		if (isMaxLevelSpinAtk)
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_AlreadyMaxLevel);
			PUtil.Toss(onFinish, rbox);
			return;
		}


		int successCount = 0;
		int successedIncrease = Ship.ins.spinAtkIncrease;
		int wantIncrease = 0;
		InfoSpinAtk infoSpinAtk = DicSpinAtk.Data(Ship.ins.spinAtkIndex);
		// Each step is priced from the current weapon's info through Cost_SpinAtk, which prices an
		// increase of 6 as the next weapon's base cost; BuyOrUpgrade clamps that case to one step,
		// so the single paid step moves to the next index with increase 0.
		for (int i = 0; i < upgradeTime; i++)
		{
			// cost를 업그레이드 해야하는 growth를 증가시켜서 가져온다
			wantIncrease = Ship.ins.spinAtkIncrease + i + 1;
			BigInt cost = GameCore.ins.Cost_SpinAtk(infoSpinAtk, wantIncrease);
			if (PlayerInfo.Ins.Gold >= cost)
			{
				PlayerInfo.Ins.PlusGold(-cost);
				successCount += 1;
				successedIncrease = wantIncrease;
			}
			else
			{
				break;
			}
		}


		// 성공했으면 업그레이드 한다
		if (successCount > 0)
		{
			// 우주선 무기면 무조건 1번만 업그레이드해야한다
			if (isNextLevelChangeWeapon)
				Ship.ins.Upgrade(Ship.ins.spinAtkIndex + 1, 0); // 무기 변경
			else
				Ship.ins.Upgrade(Ship.ins.spinAtkIndex, successedIncrease);       // 무기강화

			rbox.SetSuccess(GameResult.Success, FixMsg.Success);
		}
		else
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_LackGold);
		}

		PUtil.Toss(onFinish, rbox);
	}



	// 스킬 업그레이드
	void Upgrade_Skill(InfoSkill info, int upgradeTime, System.Action<ResultBox> onFinish)
	{
		ResultBox rbox = new ResultBox();

		int successCount = 0;
		// Levels map to costTable[level - 1], so going from level 3 to 5 pays costTable[3] and
		// then costTable[4].
		int level = GameLevel.SkillLevel(info.index);
		int successedLevel = level;
		int wantUpgradeLv = 0;
		for (int i = 0; i < upgradeTime; i++)
		{
			// cost를 업그레이드 해야하는 level을 증가시켜서 가져온다.
			wantUpgradeLv = level + i + 1;
			BigInt cost = GameCost.Skill_Upgrade(info, wantUpgradeLv);
			if (PlayerInfo.Ins.Gold >= cost)
			{
				PlayerInfo.Ins.PlusGold(-cost);
				successCount += 1;
				successedLevel = wantUpgradeLv;
			}
			else
			{
				break;
			}
		}


		// 하나라도 성공했으면 레벨업 진행
		if (successCount > 0)
		{
			// Both the stored level and the live skill are set to the same level.
			PlayerInfo.Ins.UpgradeSkill(info.index, successedLevel);
			SkillManager.ins.UpgradeSkill(info.index, successedLevel);
			rbox.SetSuccess(GameResult.Success, FixMsg.Success);
		}
		else
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_LackGold);
		}


		PUtil.Toss(onFinish, rbox);
	}

	// 스핀 스피드 업그레이드
	void Upgrade_WeaponSpeed(InfoBase info, int upgradeTime, System.Action<ResultBox> onFinish)
	{
		ResultBox rbox = new ResultBox();

		if (isMaxLevelSpinSpeed)
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_AlreadyMaxLevel);
			PUtil.Toss(onFinish, rbox);
			return;
		}


		int successCount = 0;
		int curentSpinSpeedIndex = PlayerInfo.Ins.spinSpeedIndex;
		int wantUpgradeIndex = 0;
		// curentSpinSpeedIndex follows the last paid index, so the max check at the top of each
		// pass ends the loop once a paid step reaches the max.
		for (int i = 0; i < upgradeTime; i++)
		{
			// cost를 업그레이드 해야하는 index을 증가시켜서 가져온다.

			if (IsMaxLevelSpinSpeed(curentSpinSpeedIndex))
				break;

			// 우주선 무기
			wantUpgradeIndex = PlayerInfo.Ins.spinSpeedIndex + i + 1;
			BigInt cost = GameCost.WeaponSpeedUpgradeCost(wantUpgradeIndex);
			if (PlayerInfo.Ins.Gold >= cost)
			{
				PlayerInfo.Ins.PlusGold(-cost);
				successCount += 1;
				curentSpinSpeedIndex = wantUpgradeIndex;
			}
			else
			{
				break;
			}
		}

		// Written back even when nothing was paid, in which case it still holds the starting
		// index.
		PlayerInfo.Ins.spinSpeedIndex = curentSpinSpeedIndex;
		// 성공했으면 업그레이드 한다
		if (successCount > 0)
		{
			Ship.ins.spinObject.Upgrade(PlayerInfo.Ins.spinSpeedIndex);
			rbox.SetSuccess(GameResult.Success, FixMsg.Success);
		}
		else
		{
			rbox.SetFail(GameResult.Fail, Msg.Error_LackGold);
		}

		PUtil.Toss(onFinish, rbox);
	}



	// 우주선 공격력 강화 Increase를 기반으로 최초 금액을 구한다.
	// increase는 Ship에 게 가지고 있음
	public BigInt Cost_SpinAtk(InfoSpinAtk infoSpinAtk, int increase)
	{
		// An increase of 6 or more buys the next weapon at its base cost; lower increases cost
		// baseCost + increaseCost × increase, so 100 + 20 × 3 = 160, before any fighter discount.
		if (IsLevelChangeWeapon(increase))
		{
			int nextWeaponIndex = infoSpinAtk.index + 1;
			InfoSpinAtk nextSpinAtkInfo = DicSpinAtk.Data(nextWeaponIndex);
			return GameCost.ShipWeaponUpgradeCost(nextSpinAtkInfo);	
		}

		return GameCost.SpinWeaponAtkCost(infoSpinAtk, increase);
	}

	// index 기반으로 최초 금액을 구한다.
	public BigInt Cost_SpinAtk(int upgradeTime)
	{
		// A weapon change returns that single price whatever upgradeTime is; otherwise per-step
		// prices are summed, so increase 2 with upgradeTime 3 sums the prices for 3, 4 and 5.
		if (isNextLevelChangeWeapon)
		{
			int nextIndex = Ship.ins.spinAtkIndex + 1;
			InfoSpinAtk info = DicSpinAtk.Data(nextIndex);
			return GameCost.ShipWeaponUpgradeCost(info);
		}


		// 이번 레벨 크기벌 비용
		int curentIndex = Ship.ins.spinAtkIndex;
		InfoSpinAtk curInfo = DicSpinAtk.Data(curentIndex);
		BigInt accCost = new BigInt(0);
		for (int i = 0; i < upgradeTime; i++)
		{
			int wantUpgradeLevel = Ship.ins.spinAtkIncrease + i + 1;
			accCost += GameCost.SpinWeaponAtkCost(curInfo, wantUpgradeLevel);
		}

		return accCost;
	}


	/// <summary>
	/// Sums DicSpinSpeed costs for the next upgradeCount indexes, the same per-index price
	/// WeaponSpeedUpgradeCost gives the upgrade loop.
	/// </summary>
	public BigInt Cost_SpinSpeed(int upgradeCount)
	{
		int index = PlayerInfo.Ins.spinSpeedIndex;
		InfoSpinSpeed info = null;
		BigInt accCost = new BigInt(0);
		for (int i = 0; i < upgradeCount; i++)
		{
			info = DicSpinSpeed.Data(index + i + 1);
			accCost += info.cost;
		}

		return accCost;
	}


	// 없으면 buy, 있으면 업그
	public BigInt Cost_Trooper_UpgradeOrBuy(int index, int upgradeAbleCount)
	{
		// For an owned trooper, sums the discounted prices of the next upgradeAbleCount levels;
		// for an unowned one the count is ignored and only the purchase price is returned.
		if (PlayerInfo.Ins.HasTrooper(index) == true)
		{
			InfoTrooper info = DicTrooper.Data(index);

			BigInt cost = new BigInt(0);

			int level = PlayerInfo.Ins.GetTrooperLevel(index);
			for (int i = 0; i < upgradeAbleCount; i++)
			{
				int wantUpgradeLv = level + i + 1;
				cost += Cost_TrooperLv(info, wantUpgradeLv);
			}

			return cost;
		}

		// 없으면 lv은 증가 하지 않고, cost한번만 나온다.
		return GameCost.Cost_Trooper_Buy(index);
	}


	// 실제 비용 (lv redcue, lv 비용)
	private BigInt Cost_TrooperLv(InfoTrooper info, int lv)
	{
		// 실제 비용 = 레벨 구간에 있는 비용 * 레벨
		int costIndex = PUtil.FindValue(InfoTrooper.levelTable, lv);
		// Finds the cost bracket for lv in InfoTrooper.levelTable and multiplies its entry by lv:
		// bracket cost 50 at level 12 gives 600, and a 10 percent passive discount removes 60,
		// leaving 540.
		BigInt cost = info.costTable[costIndex] * lv;

		// 트루퍼 비용 감소 해주는 패시브 적용=> (trooperUpgradeCostDownPersent > 0) 0보다 높을 경우만
		// 트루퍼 업그레이드 비용이 % 감소한다.
		if (TrooperPassive.ins.trooperUpgradeCostDownPersent > 0.0f)
		{
			BigInt discount = cost * ((BigInt)TrooperPassive.ins.trooperUpgradeCostDownPersent) / (BigInt)100;
			cost -= discount;
		}

		return cost;
	}



	// 4. 트루퍼 데미지 계산
	public BigInt CalDamageTrooper(int index, int lv)
	{
		BigInt dmg = new BigInt(0);
		if (PlayerInfo.Ins.HasTrooper(index) == true)
		{
			InfoTrooper info = DicTrooper.Data(index);
			// lv is used only for owned troopers; an unowned trooper reports atkTable[0] whatever
			// lv is.
			return GmCalc.CalDamage_TrooperAtk(info, lv);
		}


		// infotrooper.atk
		return DicTrooper.Data(index).atkTable[0];

	}
	public BigInt CalDamageTrooper(int index)
	{
		if (PlayerInfo.Ins.HasTrooper(index) == true)
		{
			int level = PlayerInfo.Ins.GetTrooperLevel(index);
			return CalDamageTrooper(index, level);
		}


		// infotrooper.atk
		return DicTrooper.Data(index).atkTable[0];
	}


	// 트루퍼 공격속도 

	// 트루퍼 지원 공격에 대한 트루퍼 공속을 계산한다 직적접인 dps시간이 아니다
	public static float CalTrooperAttackSpeed()
	{
		// Lowers the base value by the ship's trooperAtkSpd percent: base 2.0 with 25 gives 2.0 −
		// 0.5 = 1.5.
		float n = GameSetting.TROOPER_BASE_ATTACK_SPEED;
		float persent = DicShipUpgrade.Data(PlayerInfo.Ins.shipIndex).trooperAtkSpd;
		float rate = persent * 0.01f;

		n -= n * rate;
		return n;
	}

	// 5.
	public BigInt CalDmgBombing(int level)
	{
		InfoSkill skill = DicSkill.Data(Const.INDEX_SKILL_BOMB);

		// Ship damage times the skill's multiplier for this level; a positive star bonus then adds
		// that percent, so 1000 with bombingAtkUp 20 becomes 1200.
		BigInt dmg = Ship.ins.Dmg * GmCalc.Skill_SkilBomb_Dmg(skill, level);
		
		// 스타
		if (StarManager.ins.bombingAtkUp > 0)
		{
			// 보너스 데미지
			dmg += (dmg * StarManager.ins.bombingAtkUp / 100);
		}

		return dmg;

	}



	// DataExcel 최대 레벨
	public bool IsMaxLevelTrooper(int index)
	{
		// DataExcel
		InfoTrooper info = DicTrooper.Data(index);

		// 동일한 인덱스인 트루퍼가 있고 트루퍼.lv >= DataExcel.최대레벨
		if (PlayerInfo.Ins.HasTrooper(index) == true && PlayerInfo.Ins.GetTrooperLevel(index) >= info.maxLevel)
			return true;

		return false;
	}


	// 업그레이드 가능한 횟수 (구매 가능하면 0)
	public int UpgradeAbleCount_Trooper(int index, int wantCount)
	{
		// Returns 0 for an unowned trooper, since buying it is a single step rather than a count
		// of levels.
		if (PlayerInfo.Ins.HasTrooper(index) == false)
			return 0;

		InfoTrooper info = DicTrooper.Data(index);
		int curLv = PlayerInfo.Ins.GetTrooperLevel(index);
		int result = Mathf.Min(info.maxLevel - curLv, wantCount);
		return result;
	}

	public void GainAchivementReward(int index, string rewardType, int rewardValue, System.Action<ResultBox> onFinish)
	{
		// Nothing is granted unless Archivement accepts the claim. rewardValue is a jewel amount
		// for "jewel" and a multiplier on monsterGold for "gold"; any other type grants nothing
		// but still saves and succeeds.
		ResultBox rbox = Archivement.ins.GainReward(index);

		if (rbox.isFail)
		{
			PUtil.Toss(onFinish, rbox);
			return;
		}


		switch (rewardType)
		{
			case "jewel":
				PlusJewel(rewardValue);
				break;
			case "gold":
				PlayerInfo.Ins.PlusGold(Monster.ins.monsterGold * rewardValue);
				break;


			default:
				break;
		}

		// onFinish runs only once the save completes, and reports success regardless of saveBox.
		SaveManager.ins.Save(false, false, (saveBox) =>
		{
			rbox.SetSuccess(GameResult.Success, FixMsg.Success);
			PUtil.Toss(onFinish, rbox);
		});
	}








	// 피버타임 빠르게 실행 하기 (캐시로)
	public void FeverOpenByCash(System.Action<PResult> onFinish)
	{
		// Fails at once if fever is already maxed; otherwise the blind is raised and the callback
		// kept in a field, because the store answers later through FeverOpenByCash_OnResult.
		PResult result = new PResult();
		if (FeverManager.ins.isMax == true)
		{
			result.SetFail(-1, Msg.FEVER_ERROR_ALREADY_MAX);
			PResult.Toss(onFinish, result);
			return;
		}

		PUiSuperBlind.ins.BringIn(gameObject);
		mOnFinishFeverOpen = onFinish;
		PUnityInApp.ins.BuyProductID(FeverManager.ins.OpenProductId, FeverOpenByCash_OnResult, FeverOpenByCash_OnDeferred);
	}

	// 인앱서비스 구매 결과
	System.Action<PResult> mOnFinishFeverOpen;
	/// <summary>
	/// Set when the store reports a deferred purchase, so that a later failure skips the error
	/// message.
	/// </summary>
	bool mInDefferedMode;
	void FeverOpenByCash_OnResult(ResultBox result, bool defferedMode)
	{
		// The old mode is read before it is cleared: a failure after a deferral only dismisses the
		// blind and calls nothing, while a direct failure shows the message and reports failure
		// after the player closes it.
		bool previousMode = mInDefferedMode;
		PResult callbackResult = new PResult();
		PUiSuperBlind.ins.DissMiss(gameObject);
		mInDefferedMode = false;

		if (result.isSuccess == true)
		{
			callbackResult.SetSuccess();
			// FeverManager.
			FeverManager.ins.UpgradeFeverByJewel();

			// full save
			SaveManager.ins.Save();


			PResult.Toss(mOnFinishFeverOpen, callbackResult);
		}
		else if (previousMode == false)
		{
			callbackResult.SetFail(0, result.msg);
			UiMsg.ins.BringIn(result.msg, (uiMsgResult) =>
			{
				PResult.Toss(mOnFinishFeverOpen, callbackResult);
			}, EMessageType.JustYes);
		}
	}

	void FeverOpenByCash_OnDeferred()
	{
		mInDefferedMode = true;
		// Lifts the blind so play continues while the deferred purchase is pending.
		PUiSuperBlind.ins.DissMiss(gameObject);
	}



	// 가챠
	public void Gacha(System.Action<ResultBox> onFinish)
	{
		ResultBox rbox = new ResultBox();
		rbox.SetSuccess(GameResult.Success);

		PaymentInfo pi = new PaymentInfo();
		// Each draw costs a fixed 50 gems through the shared check-then-pay helpers; a failed
		// check returns GmCheck's box unchanged.
		pi.gem = 50;        // 50 * 1 사용회수만큼 뺸다

		rbox = GmCheck.CheckPaymentInfo(pi);
		if (rbox.isFail)
		{
			PUtil.Toss(onFinish, rbox);
			return;
		}


		GmPay.Pay(pi);

		// 피스를 준다.
		rbox.extraInt = GetGachaPiece();
		// The drawn count stays in extraInt, so the caller receives how many pieces were granted.
		PlayerInfo.Ins.PlusPiece(rbox.extraInt);


		PUtil.Toss(onFinish, rbox);
	}

	// random
	int GetGachaPiece()
	{
		// probability의 합은 1 이어도 되고 아니어도 된다.

		// 파일에 적힌 확률 만 리스트에 넣는다.
		List<int> weights = new List<int>();
		// The drawn position is later used as a DicGacha key, so entries must enumerate as keys 0,
		// 1, 2 and so on for position and key to match.
		foreach (KeyValuePair<int, InfoGacha> item in DicGacha.dicData)
		{
			weights.Add(item.Value.probability);
		}

		// i를 구하면 그것으로 칸을 구할 수 있다.
		// 0 <= index < weights.length
		int index = PUtil.GrabIndex(weights);
		
		// piece_min 3 and piece_max 5 yield 3, 4 or 5 pieces.
		int min = DicGacha.Data(index).piece_min;
		int max = DicGacha.Data(index).piece_max;
	
		// Random.Range(int, int)는 최대 값을 포함하지 않으므로 + 1
		return UnityEngine.Random.Range(min, max + 1);
	}
}
