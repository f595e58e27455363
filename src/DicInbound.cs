/*
 * Loads inbound item rows once into the public static dicData, keyed by index, each tagged with
 * the Inbound item type and holding name, icon and description codes.
 */
using System.Collections.Generic;

public class DicInbound
{
	public static InfoInbound Data(int index)
	{
		return dicData[index];
	}

	public static void Ready(string path)
	{
		if (dicData != null) return;
		dicData = new Dictionary<int, InfoInbound>();
		DicParser dp = DicParser.Read(path);
		InfoInbound info = null;
		while (dp.Next())
		{
			info = new InfoInbound();
			info.index = dp.GetInt("index");
			info.type = EItemType.Inbound;	
			info.nameCode = dp.GetInt("name_code");
			info.IconBase = dp.GetString("icon_base");
			info.descCode = dp.GetInt("desc_code");
			dicData.Add(info.index, info);
		}
	}

	/// <summary>
	/// Public and writable; Ready only fills it while it is still null.
	/// </summary>
	public static Dictionary<int, InfoInbound> dicData = null;
}

public class InfoInbound : InfoBase
{
	public int nameCode;
	public string IconBase;
	public int descCode;
}
