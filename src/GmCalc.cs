/*
 * Static formulas that combine data tables (spin speed, ship, spinner, skill, star, enemy, shop)
 * with live player state and the bonus singletons UserLevel, StarManager and TrooperPassive. They
 * produce spin speed, damage, skill values, star rewards and gauge increments. Most bonus formulas
 * first add up percentage points from several sources and then apply the total once to a base
 * value. Nothing is cached: each call reads the singletons again, so PlayerInfo, Ship, Monster and
 * the bonus managers must already exist when any method here runs.
 */
using UnityEngine;

public class GmCalc  {
    /// <summary>
    /// The base speed from the table is multiplied by 360, then scaled by the summed percentage
    /// from level, ship upgrade and spinner upgrade. Example: spinSpeed 2 gives 720, a 10% bonus
    /// makes it 792, and a trooper fix of 0.5 adds 180 to give 972.
    /// </summary>
    public static float SpinPerMin(int index) {
        float result = 0;
        InfoSpinSpeed info = DicSpinSpeed.Data(index);
        result = info.spinSpeed * 360;
        float bonusPer = 0f;   //추가 
        bonusPer += UserLevel.ins.infoLevel.spinSpeedPer;
        InfoShipUpgrade shipUpgradeInfo = DicShipUpgrade.Data(PlayerInfo.Ins.shipIndex);
        bonusPer += shipUpgradeInfo.fighterRpm;        ////함선 업그래이드 
        InfoSpinnerUpgrade spinnerUpgradeInfo = DicSpinnerUpgrade.Data(PlayerInfo.Ins.spinnerIndex);
        bonusPer += spinnerUpgradeInfo.fighterRpm;        // 팽이에 연계된 보너스 
        result += result * (bonusPer / 100f);
        // The trooper bonus is added after the percentage step, so the percentage bonuses never
        // scale it.
        float trooperBonus = TrooperPassive.ins.spinnerRpmFix * 360;
        result += trooperBonus;
        return result;
    }
    /// <summary>
    /// The base attack is the table value for the level bracket that FindValue picks from
    /// InfoTrooper.levelTable, multiplied by the level itself. The level, ship and trooper passive
    /// percentages are then applied once as a total.
    /// </summary>
    public static BigInt CalDamage_TrooperAtk(InfoTrooper info, int lv) {  //특정 인포의 특정 레벨일때 trooper 공격력
        int tableIndex = PUtil.FindValue(InfoTrooper.levelTable, lv);
        BigInt result = info.atkTable[tableIndex] * lv;
        float bonusPer = 0f;   //추가 
        float levelPer = UserLevel.ins.infoLevel.trooperAttackPer;
        bonusPer += levelPer;
        InfoShipUpgrade shipUpgradeInfo = DicShipUpgrade.Data(PlayerInfo.Ins.shipIndex);
        float shipUpgradePer = shipUpgradeInfo.trooperAtk;
        bonusPer += shipUpgradePer;

        // Trooper Passive Bonus
        bonusPer += TrooperPassive.ins.trooperAtkPersent;

        // The percentage becomes whole basis points and loses any digits past two decimals. The
        // BigInt multiply runs before the divide, so small bonuses still count. Example: a bonus
        // of 12.345 gives 1234, and a result of 1000 becomes 1000 + 1000*1234/10000 = 1123.
        int totalPer = (int)(bonusPer * 100);
        result += result * totalPer / 10000;
        return result;
    }
    /// <summary>
    /// The base attack comes from the current weapon tier, plus increaseAtk for each upgrade step.
    /// Example: baseAtk 50, increaseAtk 5 and 3 steps give 65. The level, star, ship and trooper
    /// percentages are then applied the same way as for troopers.
    /// </summary>
    public static BigInt CalDamage_ShipAtk(){//전함의 공격력 
        int spinAtkIndex = Ship.ins.spinAtkIndex;
        int spinAtkIncrease = Ship.ins.spinAtkIncrease;          //업그레이드를 단계
        InfoSpinAtk infoSpinAtk = DicSpinAtk.Data(spinAtkIndex);
        BigInt result = infoSpinAtk.baseAtk;
        if (spinAtkIncrease > 0) {
            result += infoSpinAtk.increaseAtk * spinAtkIncrease;
        }
        float bonusPer = 0f;   //추가 
        bonusPer += UserLevel.ins.infoLevel.fighterAttackPer;
        bonusPer += StarManager.ins.fighterAtkUp;
        InfoShipUpgrade shipUpgradeInfo = DicShipUpgrade.Data(PlayerInfo.Ins.shipIndex);
        bonusPer += shipUpgradeInfo.fighterAtk;

        // Trooper Passive Bonus
        bonusPer += TrooperPassive.ins.fighterAtkPersent;

        int totalPer = (int)(bonusPer * 100);
        // A positive bonus always raises damage by at least 1. Example: with result 5 and a 1.5%
        // bonus, 5*150/10000 rounds down to 0, so 1 is added to give 6. A zero or negative bonus
        // leaves the base unchanged.
        if (bonusPer > 0) {
            BigInt beforeDamage = result;
            result += result * totalPer / 10000;
            if (beforeDamage == result) {
                result += 1;
            }
        }
        return result;
    }
    /// <summary>
    /// Any level of 1 or below, including 0, gives the base effect. Higher levels add effectIncrase
    /// for each level above 1. Example: effect 10, increase 2 and level 4 give 16.
    /// </summary>
    public static int Skill_SkilBomb_Dmg(InfoSkill info, int level) {       //framdragon 이펙트 수치 밀림
        if (level <= 1) {
            return info.effect;
        }else{
            return info.effect + info.effectIncrase * (level - 1);
        }
    }
    /// <summary>
    /// 유도탄의 치명타 확률
    /// </summary>
    public static int Skill_Homing_Value(InfoSkill info, int level) {
        int value = 0;

        if (level <= 1) {
            value = info.effect;
        }
        else {
            value = info.effect + info.effectIncrase * (level - 1);
        }

        //별조각 효과
        if (StarManager.ins.criticalUp > 0) {
            // The star bonus is a percentage that uses integer division. Example: a value of 20
            // with criticalUp 15 adds 3, giving 23.
            value += (value * StarManager.ins.criticalUp) / 100;
        }

        return value;
    }
    /// <summary>
    /// 전함 복제 카타파르타의 초당 공격수
    /// </summary>
    public static float Skill_HeroCopy_ShootPerSec(InfoSkill info, int level) {
        // The same linear level formula is kept as an int and returned as a float. HeroCopyCat
        // takes its reciprocal as the firing interval.
        int value = 0;

        if (level <= 1) {
            value = info.effect;
        }
        else {
            value = info.effect + info.effectIncrase * (level - 1);
        }

        return value;
    }
    /// <summary>
    /// 전함복제 Duration ShopItem Cooldown 의 Duration으로 대체
    /// </summary>
    public static float Skill_HeroCopy_Duration(InfoSkill info, int level) {
        // The duration is the table duration plus flat seconds from the star bonus.
        float time = info.duration;

        //별조각 효과
        if (StarManager.ins.heroCopyCatUp > 0) {
            time += StarManager.ins.heroCopyCatUp;
        }

        return time;
    }

    /// <summary>
    /// 자동스핀 발동시간
    /// </summary>
    public static float Skill_AutoGold_ActiveTime(InfoSkill info, int level) {
        int duration = 0;
        if (level <= 1) {
            duration = info.duration;
        } else {
            // The level growth reuses effectIncrase as extra seconds per level above 1. The total
            // then goes through the shared star and trooper time bonuses.
            duration = info.duration + info.effectIncrase * (level - 1);
        }

        return Skill_Auto_ActiveTime(duration);
    }
    /// <summary>
    /// This is the shared extension for every auto-spin duration (skill, fever and shop). It adds
    /// the star seconds and then the trooper fix, truncated to whole seconds; for example, 2.7 adds
    /// 2.
    /// </summary>
    static float Skill_Auto_ActiveTime(float time) {
        //별조각 효과
        if (StarManager.ins.autoTimeUp > 0) {
            time += StarManager.ins.autoTimeUp;
        }

        // Trooper Passive Effect
        if (TrooperPassive.ins.autoSpinnerTimeUpFix > 0) {
            time += (int)TrooperPassive.ins.autoSpinnerTimeUpFix;
        }

        return time;
    }
    /// <summary>Fever로 인한 skill active time 20초 사용 </summary>
    public static float Skill_Auto_ActiveTimeByFever() {
        return Skill_Auto_ActiveTime(GameSetting.FEVER_AUTO_SPIN_TIME);
    }

    /// <summary>
    /// 자동획득 발동시간
    /// </summary>
    public static float Skill_AutoJewl_ActiveTime() {
        // The auto-collect duration is read from the reward field of the auto-spin shop entry.
        int duration = DicShop.Data(Const.INDEX_SHOP_AUTO_SPIN).reward;
        return Skill_Auto_ActiveTime(duration);
    }
    /// <summary>
    /// 다음도달 스테이지를 가져온다
    /// </summary>
    public static int nextInboundStage { get{
            int count = PlayerInfo.Ins.inboundCount;
            // Example: inbound count 0 gives stage 30, count 1 gives 50 and count 3 gives 90. From
            // count 4 on, the raw value of 110 or more is capped at 100.
            int next = (count + 1) * 20 + 10; //공식 (Info.inboundCount + 1)* 20 + 10
    	    int result = Mathf.Min( 100, next); //100단계꺼머같은 값은 무시하고 100단계까지만 되도록 합니다
    	    return result;
    	}}

    public static int GetAbleStar(){
        return GetAbleStar(Monster.ins.lastestIndex);
    }

    public static int GetAbleStar(int clearStage){
        // There is one star per ten cleared stages, plus the same amount again for each inbound
        // done. Example: clearing stage 57 with inboundCount 2 gives 5 + 10 = 15, and an inboundUp
        // of 20 adds 3 for 18.
        int stageStars = clearStage / 10;
        int inboundAddValue = (int)(PlayerInfo.Ins.inboundCount * ((SInt)(clearStage/10)));
        int result = stageStars + inboundAddValue;
        if (StarManager.ins.inboundUp > 0) {
            result += (int)(result * (StarManager.ins.inboundUp / 100f));
        }
        return result;

    }
    
    /// <summary>
    /// 스타레벨 index를 가지고 출력
    /// </summary>
    public static int StarEffect(int index){
        InfoStar info = DicStar.Data(index);
        int level = GameLevel.StarLevel(index);
        return StarEffect(info,level);
    }
    public static int StarEffect(InfoStar info, int level){//infostar를 특정 레벨일때 수치
        // Level 0 means the star effect is not owned, so it contributes nothing. Level 1 gives the
        // base effect, and each level above it adds effectIncrease.
        if (level == 0) {
            return 0;
        }

        if (level == 1) {
            return info.effect;
        }
        else {
            return info.effect + info.effectIncrease * (level - 1);
        }
    }

    public static BigInt GoldUpByStar(BigInt gold){
        if(StarManager.ins.goldUp > 0){
            // The gold bonus is a whole percentage applied with BigInt integer division. Example:
            // 250 gold with goldUp 10 becomes 275.
            gold += gold * StarManager.ins.goldUp / 100;
        }
        return gold;
    }

    public static BigInt MonsterDeadGold(int _monsterIndex){
        BigInt result = DicEnemy.Data(_monsterIndex).gold;
        result = GoldUpByStar(result);
        return result;
    }

    public static bool IsBossStage(int index) {
        // Every stage that is a multiple of ten counts as a boss stage, and so does index 0.
        if (index % 10 == 0) {
            return true;
        }
        return false;
    }

    //set 1 = 가 데미지에 붙어야할 무기레벨
    public static int ShipWeaponSubLevel(){return Ship.ins.spinAtkIncrease;}      //전함 업그레이드를 카운트 


    /// <summary>
    /// The spinner's feverGauge is added to a weight of 1 and then scaled by 0.01. Example: a
    /// feverGauge of 0.5 gives 0.015 per increment.
    /// </summary>
    public static float CalcFeverUp() {
        float weight = 1;
        InfoSpinnerUpgrade upgradeInfo = DicSpinnerUpgrade.Data(PlayerInfo.Ins.spinnerIndex);
        weight = weight + upgradeInfo.feverGauge;
        return weight * 0.01f;
    }

    /// <summary>
    /// Unlike the fever value, the blast weight is returned without scaling. Example: a blastGauge
    /// of 0.5 gives 1.5.
    /// </summary>
    public static float CalcBlasterUp() {
        float weight = 1;
        InfoSpinnerUpgrade upgradeInfo = DicSpinnerUpgrade.Data(PlayerInfo.Ins.spinnerIndex);
        weight = weight + upgradeInfo.blastGauge;
        return weight;
    }
}
