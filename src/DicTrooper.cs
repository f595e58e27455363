/*
 * Loads trooper definitions once into dicData and tracks the largest index in MaxIndex. Each row
 * carries eight attack and eight cost columns, appended in a fixed order, so both lists end up
 * with eight entries whose positions line up with InfoTrooper.levelTable.
 */
using System.Collections.Generic;
using UnityEngine;

public class DicTrooper 
{
    public static Dictionary<int, InfoTrooper> dicData;

    /// <summary>
    /// Starts at 0 and only grows, so indexes of 0 or below never change it.
    /// </summary>
    public static int MaxIndex = 0;


    public static InfoTrooper Data(int index)
    {
        return dicData[index];
    }

    public static void Ready(string path)
    {
        if (dicData != null)
            return;

        dicData = new Dictionary<int, InfoTrooper>();
        DicParser parser = DicParser.Read(path);
        InfoTrooper info = null;

        while (parser.Next())
        {
            info = new InfoTrooper();
            info.index = parser.GetInt("index");
            info.type = EItemType.Trooper;
            info.nameCode = parser.GetInt("name_code");
            info.maxLevel = parser.GetInt("level_max");
            info.iconBase = parser.GetString("icon_base");
            info.prefab = parser.GetString("prefab");

            // Order matters: position 0 comes from the inc10 columns, position 1 from inc25, and
            // so on up to position 7 from inc1000, matching levelTable {10, 25, 50, 100, 200, 400,
            // 800, 1000}; for example, atkTable[2] is read from atk_inc50.
            info.atkTable.Add(new BigInt(parser.GetString("atk_inc10")));
            info.costTable.Add(new BigInt(parser.GetString("cost_inc10")));

            info.atkTable.Add(new BigInt(parser.GetString("atk_inc25")));
            info.costTable.Add(new BigInt(parser.GetString("cost_inc25")));

            info.atkTable.Add(new BigInt(parser.GetString("atk_inc50")));
            info.costTable.Add(new BigInt(parser.GetString("cost_inc50")));

            info.atkTable.Add(new BigInt(parser.GetString("atk_inc100")));
            info.costTable.Add(new BigInt(parser.GetString("cost_inc100")));

            info.atkTable.Add(new BigInt(parser.GetString("atk_inc200")));
            info.costTable.Add(new BigInt(parser.GetString("cost_inc200")));

            info.atkTable.Add(new BigInt(parser.GetString("atk_inc400")));
            info.costTable.Add(new BigInt(parser.GetString("cost_inc400")));

            info.atkTable.Add(new BigInt(parser.GetString("atk_inc800")));
            info.costTable.Add(new BigInt(parser.GetString("cost_inc800")));

            info.atkTable.Add(new BigInt(parser.GetString("atk_inc1000")));
            info.costTable.Add(new BigInt(parser.GetString("cost_inc1000")));

            // Add throws on a duplicate index before MaxIndex is updated for that row.
            dicData.Add(info.index, info);

            if (MaxIndex < info.index)
                MaxIndex = info.index;
        }
    }
}
