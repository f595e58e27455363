/*
 * Display data for one skill type: a description code and an icon name.
 */
using UnityEngine;

public class InfoTrooperSkillDetail : InfoBase
{
    public TrooperSkillType skillType;
    public int descCode;
    public string iconName;
}
