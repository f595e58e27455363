/*
 * Loads gacha rows once into a static dictionary keyed by index, each holding a probability and a
 * piece range.
 */
using System.Collections.Generic;

public class DicGacha
{
    private static Dictionary<int, InfoGacha> mDicData;
    public static int maxIndex = 1;

    public static Dictionary<int, InfoGacha> dicData
    {
        get
        {
            return mDicData;
        }
    }

    public static InfoGacha Data(int index)
    {
        return mDicData[index];
    }

    public static void Ready(string path)
    {
        if (mDicData != null) return;
        mDicData = new Dictionary<int, InfoGacha>();
        DicParser dp = DicParser.Read(path);
        InfoGacha info = null;
        while (dp.Next())
        {
            info = new InfoGacha();
            info.index = dp.GetInt("index");
            // The item type is fixed for every row here rather than read from the table, tagging
            // each entry as a gacha item in the inherited InfoBase fields.
            info.type = EItemType.Gacha;
            info.probability = dp.GetInt("probability");
            info.piece_min = dp.GetInt("piece_min");
            info.piece_max = dp.GetInt("piece_max");
            mDicData.Add(info.index, info);
        }
    }
}

public class InfoGacha : InfoBase
{
    public int probability;
    public int piece_min;
    public int piece_max;
}
