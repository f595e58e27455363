/*
 * Reads the clear table once into a static dictionary mapping each row's index to its stage name
 * code; Data looks a row up by index and throws if the index is absent or Ready has not run.
 */
using System.Collections.Generic;

public class DicClear
{

	public static InfoClear Data(int index)
	{
		return mDicData[index];
	}

	public static void Ready(string path)
	{
		if (mDicData != null) return;
		mDicData = new Dictionary<int, InfoClear>();
		DicParser dp = DicParser.Read(path);
		InfoClear info = null;
		while (dp.Next())
		{
			info = new InfoClear();
			info.index = dp.GetInt("index");
			info.stageNameCode= dp.GetInt("stage_name_code");
			mDicData.Add(info.index, info);
		}
	}

	static private Dictionary<int, InfoClear> mDicData = null;
}

public class InfoClear
{
	public int index;
	public int stageNameCode;
}
