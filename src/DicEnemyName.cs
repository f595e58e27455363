/*
 * Builds a one-time lookup from an enemy's prefab name to its two name codes, so callers fetch
 * entries by prefab string rather than by number.
 */
using System.Collections.Generic;

public class DicEnemyName
{

	public static InfoEnemyName Data(string prefab)
	{
		return mDicData[prefab];
	}

	public static void Ready(string path)
	{
		if (mDicData != null) return;
		mDicData = new Dictionary<string, InfoEnemyName>();
		DicParser dp = DicParser.Read(path);
		InfoEnemyName info = null;
		while (dp.Next())
		{
			info = new InfoEnemyName();
			info.index = dp.GetInt("index");
			info.prefab = dp.GetString("prefab");
			info.nameA_code = dp.GetInt("name_a");
			info.nameB_code = dp.GetInt("name_b");
			// Keyed by prefab, so two rows with the same prefab make Add throw even if their
			// indexes differ.
			mDicData.Add(info.prefab, info);
		}
	}

	static private Dictionary<string, InfoEnemyName> mDicData = null;
}

public class InfoEnemyName
{
	public int index;
	public string prefab;
	public int nameA_code;
	public int nameB_code;
}
