using System.Linq;
using UnityEngine;

public class GameCalc
{
    // ///////////////////////////////////////////////////////////////////
    #region 스킬 정보
    public static int Skill_SkilBomb_Dmg(InfoSkill info, int level)
    {
        // Levels of 1 or below, even negative ones, return the base effect without any growth.
        if (level <= 1)
            return info.effect;
        else
            return info.effect + info.effectIncrase * (level - 1);
    }

    // 치명타 유저가우 계산
    public static int Skill_Homing_Dmg(InfoSkill info, int level)
    {
        int damage = 0;
        
        if (level <= 1)
            damage = info.effect;
        else
            damage = info.effect + info.effectIncrase * (level - 1);

        // Multiplying before dividing keeps the integer bonus accurate, though the remainder is
        // still dropped. For example, 150 damage with criticalUp 15 gives 150 + 22 = 172.
        if (StarManager.ins.criticalUp > 0)
            damage += (damage * StarManager.ins.criticalUp / 100);

        return damage;
    }

    // 1초당 발사 횟수
    public static float Skill_HeroCopy_ShootPerSec(InfoSkill info, int level)
    {
        int shootCount = 0;
        if (level <= 1)
            shootCount = info.effect;
        else
            shootCount = info.effect + info.effectIncrase * (level - 1);

        return shootCount;
    }

    // 영웅복사 지속시간
    public static float Skill_HeroCopy_Duration(InfoSkill info, int level)
    {
        float duration = info.duration;
        if (StarManager.ins.heroCopyCatUp > 0)
            duration += StarManager.ins.heroCopyCatUp;

        return duration;
    }

    // 자동 골드 지속시간 계산
    public static float Skill_AutoGold_ActiveTime(InfoSkill info, int level)
    {
        int activeTime = 0;

        if (level <= 1)
            activeTime = info.duration;
        else
            activeTime = info.duration + info.effectIncrase * (level - 1);

        if (StarManager.ins.autoTimeUp > 0)
            activeTime += StarManager.ins.autoTimeUp;

        return activeTime;
    }

    // 자동 보석 지속시간 계산
    public static float Skill_AutoJewl_ActiveTime()
    {
        // The base time comes from the reward value of shop entry 3.
        int activeTime = DicShop.Data(Const.INDEX_SHOP_AUTO_SPIN).reward;

        if (StarManager.ins.autoTimeUp > 0)
            activeTime += StarManager.ins.autoTimeUp;

        return activeTime;
    }

    #endregion

    // ///////////////////////////////////////////////////////////////////
    #region 인계 관련 ( 레벨 제한 )
    // 다음 한계 몬스터 레벨
    public static int nextInboundStage
    {
        get
        {
            int inboundCount = PlayerInfo.Ins.inboundCount;
            // The cap rises by 30 per reset and is clamped to the last enemy index. For example, 2
            // resets gives a cap of 90.
            int nextStage = (inboundCount + 1) * 30;
            return Mathf.Min(DicEnemy.MaxIndex, nextStage);
        }
    }


    #endregion

    // ///////////////////////////////////////////////////////////////////
    #region 별관련
    // 획득 가능한 스타 개수 구하기 ( 현재 잡은 몬스터 오더 계산 )
    public static int GetAbleStar()
    {
        return GetAbleStar(Monster.ins.lastestIndex);
    }

    // 획득 가능한 스타 개수 구하기 ( 몬스터 오더 입력시 )
    public static int GetAbleStar(int index)
    {
        // Every 10 monster orders give one star, and each reset adds 4 more. For example, index
        // 157 with 2 resets gives 15 + 8 = 23.
        int stageStars = index / 10;
        int inboundStars = (int)(PlayerInfo.Ins.inboundCount * 4);
        int totalStars = stageStars + inboundStars;

        // The percentage bonus is cut down to a whole number after adding. For example, 23 with
        // inboundUp 50 gives 23 + 11 = 34.
        if (StarManager.ins.inboundUp > 0)
            totalStars += (int)(totalStars * (StarManager.ins.inboundUp / 100.0f));

        return totalStars;
    }

    // 별의 특정 레벨에 따른 효과값
    public static int StarEffect(int index)
    {
        InfoStar info = DicStar.Data(index);
        int level = GameLevel.StarLevel(index);

        return StarEffect(info, level);
    }

    // 별의 특정 레벨에 따른 효과값
    public static int StarEffect(InfoStar info, int level)
    {
        // Level 0 returns no effect. Negative levels are not caught here and go on to the linear
        // formula.
        if (level == 0) // 레벨이 0으로 되는 경우가 없어야 하나 , 차후 추가 별이 있을 경우 대비.
            return 0;
        if (level == 1)
            return info.effect;

        return info.effect + info.effectIncrease * (level - 1);
    }

    /// <summary>
    /// 골드 획득 수치가 변경된 스타 계산
    /// </summary>
    public static BigInt GoldUpByStar(BigInt gold)
    {
        // The gold is multiplied before dividing by 100, so small percentages still count on large
        // BigInt values.
        if (StarManager.ins.goldUp > 0)
            gold += (gold * StarManager.ins.goldUp / 100);

        return gold;
    }

    /// <summary>
    /// 몬스터 인덱스에 해당하는 데이터를 기반으로 골드 획득 수치 리턴 ( 스타 계산 등등 포함 )
    /// </summary>
    public static BigInt MonsterDeadGold(int _monsterIndex)
    {
        BigInt gold = DicEnemy.Data(_monsterIndex).gold;

        //-------------- 별수치에 따른 업 --------------
        gold = GameCalc.GoldUpByStar(gold);

        return gold;
    }
    #endregion

    // ///////////////////////////////////////////////////////////////////
    #region 몬스터 관련
    public static bool IsBossStage(int index)
    {
        // Every multiple of 10, including index 0, counts as a boss stage.
        if (index % 10 == 0)
            return true;
        else
            return false;
    }
    #endregion
    // ///////////////////////////////////////////////////////////////////

    #region 함선 관련
    public static int ShipWeaponSubLevel()
    {
        return Ship.ins.spinAtkIncrease;
    }


    #endregion
}
