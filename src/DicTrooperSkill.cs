/*
 * Loads per-trooper skill rows once. Each row yields eight skill sets, one per unlock level from
 * 10 to 1000, parsed from columns named skill_10, skill_25 and so on, and stored in that order.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class DicTrooperSkill 
{
    public static Dictionary<int, InfoTrooperSkill> dicData = null;

    
    public static InfoTrooperSkill Data(int index)
    {
        return dicData[index];
    }

    public static void Ready(string path)
    {
        if (dicData != null)
            return;

        dicData = new Dictionary<int, InfoTrooperSkill>();
        DicParser parser = DicParser.Read(path);
        InfoTrooperSkill info = null;

        while (parser.Next())
        {
            info = new InfoTrooperSkill();
            info.index = parser.GetInt("index");
            info.type = EItemType.TrooperSkill;
            info.skillSetAll = new List<TrooperSkillSet>();
            // These are the same eight levels as InfoTrooper.levelTable, so skillSetAll[i] unlocks
            // at levelTable[i].
            info.skillSetAll.Add(ParseSkillSet(parser, 10));
            info.skillSetAll.Add(ParseSkillSet(parser, 25));
            info.skillSetAll.Add(ParseSkillSet(parser, 50));
            info.skillSetAll.Add(ParseSkillSet(parser, 100));
            info.skillSetAll.Add(ParseSkillSet(parser, 200));
            info.skillSetAll.Add(ParseSkillSet(parser, 400));
            info.skillSetAll.Add(ParseSkillSet(parser, 800));
            info.skillSetAll.Add(ParseSkillSet(parser, 1000));

            dicData.Add(info.index, info);
        }
    }

    /// <summary>
    /// Splits a name_value cell on '_': for "rpm_2.5" the type becomes SPINNER_RPM_UP_FIX and the
    /// value 2.5. An unknown name yields TrooperSkillType.NULL, and any parts after the second are
    /// ignored.
    /// </summary>
    static TrooperSkillSet ParseSkillSet(DicParser parser, int openLv)
    {
        TrooperSkillSet skillSet = new TrooperSkillSet();
        string[] nameAndValue = parser.GetString("skill_" + openLv).Split('_');
        skillSet.openLevel = openLv;
        skillSet.skillType = DicUtil.ToTrooperSkillType(nameAndValue[0]);
        // A cell with no '_' throws IndexOutOfRangeException; the value has a dot decimal
        // whatever the device's locale.
        skillSet.value = float.Parse(nameAndValue[1], CultureInfo.InvariantCulture);

        return skillSet;
    }
}
