/*
 * Loads skill detail rows once into two maps, one keyed by row index and one by skill type, so a
 * detail can be found from either.
 */
using System.Collections.Generic;
using UnityEngine;

public class DicTrooperSkillDetail
{
    public static Dictionary<int, InfoTrooperSkillDetail> dicData = null;
    public static Dictionary<TrooperSkillType, InfoTrooperSkillDetail> dicDataByType = null;


    public static InfoTrooperSkillDetail Data(int index)
    {
        return dicData[index];
    }


    public static void Ready(string path)
    {
        if (dicData != null)
            return;

        dicData = new Dictionary<int, InfoTrooperSkillDetail>();
        dicDataByType = new Dictionary<TrooperSkillType, InfoTrooperSkillDetail>();
        DicParser parser = DicParser.Read(path);
        InfoTrooperSkillDetail info = null;

        while (parser.Next())
        {
            info = new InfoTrooperSkillDetail();
            info.index = parser.GetInt("index");
            info.type = EItemType.TrooperSkillDetail;
            info.skillType = DicUtil.ToTrooperSkillType(parser.GetString("skill_name"));
            info.descCode = parser.GetInt("desc_code");
            info.iconName = parser.GetString("icon_name");

            dicData.Add(info.index, info);
            // Each skill type may appear only once. A second row with the same type, including two
            // names that both map to NULL, makes Add throw.
            dicDataByType.Add(info.skillType, info);
        }
    }
}
