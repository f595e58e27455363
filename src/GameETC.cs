/*
 * Returns the time stored for a skill index in PlayerInfo's skillUsedTime; PlayerInfo must be
 * ready.
 */
using UnityEngine;

public class GameETC
{
    public static System.DateTime SkillNextAbleTime(int index)
    {
        return PlayerInfo.Ins.skillUsedTime[index];
    }
}
