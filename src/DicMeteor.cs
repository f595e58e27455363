/*
 * Loads meteor rows once into the public static dicData keyed by index, each tagged as a Meteor
 * item and holding a percent, a duration and a reward number.
 */
using System.Collections.Generic;

public class DicMeteor
{
	public static InfoMeteor Data(int index)
	{
		return dicData[index];
	}

	public static void Ready(string path)
	{
		// A second call returns at once while dicData is non-null.
		if (dicData != null) return;
		dicData = new Dictionary<int, InfoMeteor>();
		DicParser dp = DicParser.Read(path);
		InfoMeteor info = null;
		while (dp.Next())
		{
			info = new InfoMeteor();
			info.index = dp.GetInt("index");
			info.type = EItemType.Meteor;			
			info.percent = dp.GetInt("percent");
			info.duration = dp.GetInt("duration");
            info.reward = dp.GetInt("reward");
			
			dicData.Add(info.index, info);
        }
    }

    public static Dictionary<int, InfoMeteor> dicData = null;
}

public class InfoMeteor : InfoBase
{
	public int percent;
	public int duration;
    public int reward;
}
