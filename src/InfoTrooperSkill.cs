/*
 * Holds a trooper's skill sets, one per unlock level, in rising level order.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfoTrooperSkill : InfoBase
{
    public List<TrooperSkillSet> skillSetAll;
}
