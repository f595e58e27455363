/*
 * Loads piece-drop percent rows once into the public static dicData keyed by index, tagging each
 * as a PieceDrop_Persent item and keeping its persent and constant numbers.
 */
using System.Collections.Generic;

public class DicPieceDrop_Persent
{
    public static InfoPieceDrop_Persent Data(int index)
    {
        return dicData[index];
    }

    public static void Ready(string path)
    {
        if (dicData != null) return;
        dicData = new Dictionary<int, InfoPieceDrop_Persent>();
        DicParser dp = DicParser.Read(path);
        InfoPieceDrop_Persent info = null;
        while (dp.Next())
        {
            info = new InfoPieceDrop_Persent();
            info.index = dp.GetInt("index");
            info.type = EItemType.PieceDrop_Persent;
            // Both values are read as whole numbers, so a cell such as 2.5 fails to parse.
            info.persent = dp.GetInt("persent");
            info.constant = dp.GetInt("constant");

            dicData.Add(info.index, info);
        }
    }

    public static Dictionary<int, InfoPieceDrop_Persent> dicData = null;
}

public class InfoPieceDrop_Persent : InfoBase
{
    public int persent;
    public int constant;
}
