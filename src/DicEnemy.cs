/*
 * Loads enemy rows once, parsing the HP and gold text into BigInt values, and keys them by index
 * while tracking the largest index seen.
 */
using System.Collections.Generic;

public class DicEnemy
{
    public static int MaxIndex
    {
        get;
        private set;
    }

    public static InfoEnemy Data(int index)
	{
		return mDicData[index];
	}

	public static void Ready(string path)
	{
		if (mDicData != null) return;
        // MaxIndex starts at 1, so it ends as the larger of 1 and the biggest index; a table whose
        // indexes are 5, 12 and 9 gives 12.
        MaxIndex = 1;
		mDicData = new Dictionary<int, InfoEnemy>();
		DicParser dp = DicParser.Read(path);
		InfoEnemy info = null;
		while (dp.Next())
		{
			info = new InfoEnemy();			
			info.index = dp.GetInt("index");
			info.hp = new BigInt(dp.GetString("HP"));
			info.gold = new BigInt(dp.GetString("gold"));
            info.stageImage = dp.GetString("stage_image");
			mDicData.Add(info.index, info);

            if (MaxIndex < info.index) MaxIndex = info.index;
        }
	}

	static private Dictionary<int, InfoEnemy> mDicData = null;
}

public class InfoEnemy
{
	public int index;
	public BigInt hp;
	public BigInt gold;
	public string stageImage;
}
