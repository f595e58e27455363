/*
 * Read-only helpers that fetch current levels from player state and managers and compare them with
 * table limits.
 */
using UnityEngine;

public class GameLevel 
{
    public static bool IsMaxSkill(InfoSkill info)
    {
        int lv = SkillLevel(info.index);
        return IsMaxSkill(info, lv);
    }

    public static bool IsMaxSkill(InfoSkill info, int level)
    {
        if (level >= info.maxLevel)
            return true;

        return false;
    }

    /// <summary>
    /// A skill that was never upgraded has no entry and counts as level 0.
    /// </summary>
    public static int SkillLevel(int index)
    {
        if (PlayerInfo.Ins.skillLevel.ContainsKey(index))
            return PlayerInfo.Ins.skillLevel[index];

        return 0;
    }

    public static int SpinnerSpeedLevel()
    {
        return PlayerInfo.Ins.spinSpeedIndex;
    }

    /// <summary>
    /// Caps a requested number of upgrades by the room left: current 95, max 100 and want 10 give
    /// 5. If current already exceeds max, the result is negative.
    /// </summary>
    public static int CalcUpgradeAble(int currentLevel, int maxLevel, int wantUpgradeLevel)
    {
        int leftAbleLevelByMax = maxLevel - currentLevel;
        return Mathf.Min(leftAbleLevelByMax, wantUpgradeLevel);
    }

    public static int StarLevel(int index)
    {
        return StarManager.ins.Level(index);
    }

    public static int TrooperLevel(int trooperIndex)
    {
        return TrooperManager.ins.TrooperLevel(trooperIndex);
    }

    public static int WeaponIndex { get
        {
            return Ship.ins.spinAtkIndex;
        } }

    public static int WeaponLevel { get {

            return Ship.ins.spinAtkIncrease;
        } }
}
