/*
 * Loads the achievement table once into a static dictionary keyed by each row's index, then serves
 * rows by index or as the whole dictionary. Ready must run before Data or dicData is used; until
 * then the dictionary is null.
 */
using System.Collections.Generic;
public class DicAchivement
{
    public static Dictionary<int, InfoAchivement> dicData
    {
        get
        {
            return mDicData;
        }
    }

    public static InfoAchivement Data(int index)
    {
        return mDicData[index];
    }

    public static void Ready(string path)
    {
        // Later calls return at once, so the table is read only on the first call and a different
        // path passed afterwards is ignored.
        if (mDicData != null) return;
        mDicData = new Dictionary<int, InfoAchivement>();
        DicParser dp = DicParser.Read(path);
        InfoAchivement info = null;
        while (dp.Next())
        {
            info = new InfoAchivement();
            info.index = dp.GetInt("index");
            info.nameCode = dp.GetInt("name_code");
            info.descCode = dp.GetInt("desc_code");
            info.googleCode = dp.GetString("google_code");
            info.gameCenterCode = dp.GetString("gamecenter_code");
            
            info.goals = PUtil.ToIntArrySafe(dp.GetString("goal"));
			info.rewardType = dp.GetString("reward_type");
			info.rewardValues = PUtil.ToIntArrySafe(dp.GetString("reward_value"));

            int haveStep = dp.GetInt("have_step");
            // Only the value 1 turns stepping on; 0, 2 or any other number gives false.
            if (haveStep == 1)
            {
                info.haveStep = true;
            }
            else
            {
				info.haveStep = false;
            }
            // Add throws on a repeated index, so each index must be unique in the table.
            mDicData.Add(info.index, info);
        }
    }

	static private Dictionary<int, InfoAchivement> mDicData = null;
}

public class InfoAchivement
{
	public int index;
    public int nameCode;
    public int descCode;
    public string googleCode;
    public string gameCenterCode;
    public bool haveStep;
    public int[] goals;
	public string rewardType;
	public int[] rewardValues;
}
