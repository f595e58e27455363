/*
 * Small helpers that turn table cells into game values: an int flag into a bool, and a skill name
 * into its TrooperSkillType.
 */
using System.Collections.Generic;
using UnityEngine;

public class DicUtil 
{
    /// <summary>
    /// Any nonzero value, negatives included, is true; both -1 and 7 give true.
    /// </summary>
    public static bool IntToBool(int v)
    {
        if (v == 0)
            return false;

        return true;
    }

    static  Dictionary<string, int> mk = null;
    
    /// <summary>
    /// Matches the exact, case-sensitive names used in the data tables; "F-ATK" or a name with
    /// stray spaces falls through to the default.
    /// </summary>
    public static TrooperSkillType ToTrooperSkillType(string name)
    {
        switch (name)
        {
            // 1
            case "f-atk":
                return TrooperSkillType.FIGHTER_ATK_UP_PERSENT;
            // 2
            case "rpm":
                return TrooperSkillType.SPINNER_RPM_UP_FIX;
            // 3
            case "t-atk":
                return TrooperSkillType.TROOPER_ATK_UP_PERSENT;
            // 4
            case "t-aspd":
                return TrooperSkillType.TROOPER_ATKSPEED_UP_30PERSENT_PROBABILITY;
            // 5
            case "b-atk":
                return TrooperSkillType.BLASTER_ATK_UP_PERSENT;
            // 6
            case "fever-atk":
                return TrooperSkillType.FIGHTER_ATK_UP_PERSENT_FEVER;
            // 7
            case "cool-desc":
                return TrooperSkillType.COOLDOWN_DOWN_FIX;
            // 8
            case "t-cost":
                return TrooperSkillType.TROOPER_UPGRADE_COST_DOWN_PERSENT;
            // 9
            case "f-cost":
                return TrooperSkillType.FIGHTER_UPGRADE_COST_DOWN_PERSENT;
            // 10
            case "auto-inc":
                return TrooperSkillType.AUTOSPINNER_PLAYTIME_UP_FIX;
            // 11
            case "e-hp":
                return TrooperSkillType.MONSTER_HP_DOWN_PERSENT;
            // 12
            case "cri-inc":
                return TrooperSkillType.FIGHTER_CRITICAL_DAMAGE_UP_PERSENT;
            // Unknown names give NULL instead of throwing, so a bad cell loads silently, and
            // DicTrooperSkillDetail's by-type map can then hold only one such row.
            default:
                return TrooperSkillType.NULL;
        }
    }
}
