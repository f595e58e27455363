/*
 * Reads tutorial pages once into dicData keyed by index and keeps the highest index seen in
 * lastIndex, which stays 0 for an empty table.
 */
using System.Collections.Generic;
using UnityEngine;

public class DicTutorial
{
    public static Dictionary<int, InfoTutorial> dicData = null;

    public static int lastIndex { get; private set; }


    public static InfoTutorial Data(int index)
    {
        return dicData[index];
    }

    public static void Ready(string path)
    {
        if (dicData != null)
            return;

        dicData = new Dictionary<int, InfoTutorial>();
        DicParser parser = DicParser.Read(path);
        InfoTutorial info = null;

        while (parser.Next())
        {
            info = new InfoTutorial();
            info.index = parser.GetInt("index");
            info.image = parser.GetString("image");
            info.desc_code = parser.GetInt("desc_code");

            dicData.Add(info.index, info);

            // Indexes of 0 or less never raise lastIndex, because it starts at the default 0.
            if (lastIndex < info.index)
                lastIndex = info.index;
        }
    }
}
