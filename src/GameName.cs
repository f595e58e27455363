/*
 * Gives the display text for a cost type. Only Jewel and Cash have one; every other type returns
 * an empty string.
 */
using UnityEngine;

public class GameName
{
    public static string CostTypeToName(CostType type)
    {
        switch (type)
        {
            case CostType.Jewel:
                return Msg.JEWEL;
            case CostType.Cash:
                return Msg.CASH_;
            default:

                return string.Empty;
        }
    }
}
