/*
 * One unlockable skill: the trooper level that opens it, its type and its amount.
 */
using UnityEngine;

public class TrooperSkillSet
{
    public int openLevel;
    public TrooperSkillType skillType;
    public float value;
}
