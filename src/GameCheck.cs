/*
 * Static checks on shared game state: a skill counts as owned if its index is a key in the
 * player's skill levels.
 */
using UnityEngine;
using DG.Tweening;

public class GameCheck
{
    public static bool HasSkill(int index)
    {
        if (PlayerInfo.Ins.skillLevel.ContainsKey(index))
        {
            return true;
        }

        return false;
    }

    public static bool canInbound
    {
        get
        {
            int targetStage = GameCalc.nextInboundStage;
            // Reaching the target counts: if nextInboundStage is 5, a lastestIndex of 5 returns
            // true.
            return Monster.ins.lastestIndex >= targetStage;
        }
    }
}
