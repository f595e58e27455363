/*
 * Maps strings from data tables to CostType and GoodsType. Matching is exact and case-sensitive,
 * and unrecognized text falls back to the Null member rather than throwing.
 */
using UnityEngine;

public class GameEnum 
{
    public static CostType ToCostType(string s)
    {
        switch (s)
        {
            case "jewel":
                return CostType.Jewel;
            case "gold":
                return CostType.Gold;
            case "star":
                return CostType.Star;
            case "cash":
                return CostType.Cash;
            // "null" and any unknown string both end as CostType.Null, so a typo in a cost column
            // looks the same as no cost.
            case "null":
                return CostType.Null;
            default:
                return CostType.Null;
        }
    }


    public static GoodsType ToGoodsType(string s)
    {
        switch (s)
        {
            case "star":
                return GoodsType.Star;
            case "autospin_70":
                return GoodsType.AutoSpin70;
            case "pingpong_break":
                return GoodsType.PinpongBreak;
            case "time_machine":
                return GoodsType.TimeMachine;
            default:
                return GoodsType.Null;
        }
    }
    
}
