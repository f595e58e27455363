/*
 * Loads the level table once into a static dictionary keyed by level number and records the
 * highest level in maxLevel. Each row holds the experience needed to advance, parsed as BigInt,
 * and three float multipliers.
 */
using System.Collections.Generic;

public class DicLevel
{

    public static Dictionary<int, InfoLevel> dicData
    {
        get
        {
            return mDicData;
        }
    }

    public static int  maxLevel
    {
        get;
        private set;
    }

    public static InfoLevel Data(int index)
	{
		return mDicData[index];
	}

	public static void Ready(string path)
	{
		if (mDicData != null) return;
		mDicData = new Dictionary<int, InfoLevel>();
		DicParser dp = DicParser.Read(path);
		InfoLevel info = null;
		while (dp.Next())
		{
			info = new InfoLevel();
			info.level = dp.GetInt("level");
			info.expForNextLevel = new BigInt(dp.GetString("HP"));
			info.fighterAttackPer = dp.GetFloat("Figter_atk");
			info.trooperAttackPer = dp.GetFloat("Trooper_atk");
			info.spinSpeedPer = dp.GetFloat("RPM");

            // maxLevel begins at the int default of 0, so an empty table leaves it 0; levels 1
            // through 50 leave it 50.
            if (maxLevel < info.level) maxLevel = info.level;

            mDicData.Add(info.level, info);
		}
	}

	static private Dictionary<int, InfoLevel> mDicData = null;
}

public class InfoLevel
{
	public int level;
	public BigInt expForNextLevel;
	public float fighterAttackPer;
	public float trooperAttackPer;
	public float spinSpeedPer;
}
