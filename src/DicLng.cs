/*
 * Holds localized text as a map from numeric code to the string in the column named by the
 * language argument; Data returns that string and throws on an unknown code.
 */
using System.Collections.Generic;

public class DicLng
{
    public static string Data(int itemCode)
    {
        return mDicData[itemCode];
    }

    private static string mPreLoadLng = string.Empty;
    private static Dictionary<int, string> mDicData;

    public static void Ready(string path, string lng)
	{
        if (mPreLoadLng.Equals(lng)) return;
        if (mDicData != null)
        {
            mDicData.Clear();
        }

        mDicData = new Dictionary<int, string>();
		DicParser dp = DicParser.Read(path);

		while (dp.Next())
		{
			mDicData.Add(dp.GetInt("code"), dp.GetString(lng));
		}
	}
}
