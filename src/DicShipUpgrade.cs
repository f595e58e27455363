/*
 * Loads ship upgrade rows once into the public static dicData keyed by index. Each row keeps
 * display data, prices where gold and piece are parsed from text as BigInt so they can exceed int
 * range, and four stat bonuses read as ints.
 */
using System.Collections.Generic;

public class DicShipUpgrade
{

	public static InfoShipUpgrade Data(int index)
	{
		return dicData[index];
	}

	public static void Ready(string path)
	{
		if (dicData != null) return;
		dicData = new Dictionary<int, InfoShipUpgrade>();
		DicParser dp = DicParser.Read(path);
		InfoShipUpgrade info = null;
		while (dp.Next())
		{
			info = new InfoShipUpgrade();
			info.index = dp.GetInt("index");
			// The same type is set on every row; it is not read from the table.
			info.type = EItemType.ShipUpgrade;
			// The table stores visibility as a number, converted through DicUtil.IntToBool.
			info.visible = DicUtil.IntToBool(dp.GetInt("visible"));			
			info.iconName = dp.GetString("icon_name");
			info.nameCode = dp.GetInt("name_code");
			info.gold = new BigInt(dp.GetString("gold"));
			info.gem = dp.GetInt("gem");
			info.piece = new BigInt(dp.GetString("piece"));
			info.fighterAtk = dp.GetInt("fighter_atk");
			info.fighterRpm = dp.GetInt("fighter_rpm");
			info.trooperAtk = dp.GetInt("trooper_atk");
			info.trooperAtkSpd = dp.GetInt("trooper_aspd");
			dicData.Add(info.index, info);
		}
	}

	static public Dictionary<int, InfoShipUpgrade> dicData = null;
}

public class InfoShipUpgrade : InfoBase
{
	public int nameCode;
	public bool visible;	
	public string iconName;
	public BigInt gold;
	public SInt gem;
	public BigInt piece;
	public int fighterAtk;
	public int fighterRpm;
	public int trooperAtk;
	public int trooperAtkSpd;

}
