/*
 * Reads the spinner-upgrade table once into the public dicData map, one entry per row keyed by its
 * index column. Data throws for an index that was never loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class DicSpinnerUpgrade
{
    public static Dictionary<int, InfoSpinnerUpgrade> dicData = null;


    public static InfoSpinnerUpgrade Data(int index)
    {
        return dicData[index];
    }

    public static void Ready(string path)
    {
        if (dicData != null)
            return;

        dicData = new Dictionary<int, InfoSpinnerUpgrade>();
        DicParser parser = DicParser.Read(path);
        InfoSpinnerUpgrade info = null;

        while (parser.Next())
        {
            info = new InfoSpinnerUpgrade();
            info.index = parser.GetInt("index");
            info.type = EItemType.SpinnerUpgrade;
            info.iconName = parser.GetString("icon_name");
            info.nameCode = parser.GetInt("name_code");
            info.gold = new BigInt(parser.GetString("gold"));
            info.gem = parser.GetInt("gem");
            info.piece = new BigInt(parser.GetString("piece"));
            info.fighterRpm = parser.GetInt("fighter_rpm");
            info.feverGauge = parser.GetFloat("fever_gauge");
            info.blastGauge = parser.GetFloat("blast_gauge");

            // A repeated index makes Add throw mid-load, leaving dicData non-null and partly
            // filled, so a second Ready call will not reload it.
            dicData.Add(info.index, info);
        }
    }
}
