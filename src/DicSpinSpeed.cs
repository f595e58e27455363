/*
 * Loads the spin-speed table once into a static map keyed by row index and records the highest
 * index as MaxLevel. Ready must run before Data, and later Ready calls do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class DicSpinSpeed
{
    private static Dictionary<int, InfoSpinSpeed> mDicData = null;

    public static int MaxLevel { get; private set; }

    public static InfoSpinSpeed Data(int index)
    {
        return mDicData[index];
    }

    public static void Ready(string path)
    {
        if (mDicData != null)
            return;

        mDicData = new Dictionary<int, InfoSpinSpeed>();
        DicParser parser = DicParser.Read(path);
        InfoSpinSpeed info = null;
        // Starts below any real index, so an empty file leaves MaxLevel at -1.
        MaxLevel = -1;

        while (parser.Next())
        {
            info = new InfoSpinSpeed();
            info.index = parser.GetInt("index");
            info.type = EItemType.WeaponSpeed;
            info.spinSpeed = parser.GetInt("spin");
            info.cost = new BigInt(parser.GetString("cost"));

            mDicData.Add(info.index, info);

            if (info.index > MaxLevel)
                MaxLevel = info.index;
        }
    }
}
