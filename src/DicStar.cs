/*
 * Builds the star table once from a parsed file, keyed by index. Data throws KeyNotFoundException
 * for an absent index and fails on a null map if Ready has not run.
 */
using System.Collections.Generic;
using UnityEngine;

public class DicStar
{
    public static Dictionary<int, InfoStar> dicData = null;


    public static InfoStar Data(int index)
    {
        return dicData[index];
    }

    public static void Ready(string path)
    {
        if (dicData != null)
            return;

        dicData = new Dictionary<int, InfoStar>();
        DicParser parser = DicParser.Read(path);
        InfoStar info = null;

        while (parser.Next())
        {
            info = new InfoStar();
            info.index = parser.GetInt("index");
            info.type = EItemType.Star;
            info.nameCode = parser.GetInt("name_code");
            info.descCode = parser.GetInt("desc_code");
            info.iconBase = parser.GetString("icon_base");
            // Cost and effect are kept as base values beside their inc_ columns, exactly as read;
            // nothing here combines them.
            info.cost = parser.GetInt("cost");
            info.costIncrease = parser.GetInt("inc_cost");
            info.effect = parser.GetInt("effect");
            info.effectIncrease = parser.GetInt("inc_effect");
            info.effectType = parser.GetString("effect_type");

            dicData.Add(info.index, info);
        }
    }
}
