/*
 * Loads special shop rows once into the public static dicData keyed by index. Cost type and goods
 * type are converted from text through GameEnum, the cost is a float read with the invariant
 * culture, and each row keeps its own product id.
 */
using System.Collections.Generic;

public class DicSpecialShop
{

	public static InfoSepcialShop Data(int index)
	{
		return dicData[index];
	}

	public static void Ready(string path)
	{
		if (dicData != null) return;
		dicData = new Dictionary<int, InfoSepcialShop>();
		DicParser dp = DicParser.Read(path);
		InfoSepcialShop info = null;
		while (dp.Next())
		{
			info = new InfoSepcialShop();
			info.index = dp.GetInt("index");
			info.nameCode = dp.GetInt("name_code");
			info.descCode = dp.GetInt("desc_code");
            info.iconName = dp.GetString("icon_name");

            info.costType = GameEnum.ToCostType(dp.GetString("cost_type"));
			info.cost = dp.GetFloat("cost");
			info.goodsType = GameEnum.ToGoodsType(dp.GetString("goods"));
			info.goodsCount = dp.GetInt("goods_count");
			// Stored as read; an empty cell gives an empty string, not null.
			info.ProductId = dp.GetString("product_id");
			dicData.Add(info.index, info);
		}
	}

	static public Dictionary<int, InfoSepcialShop> dicData = null;
}

public class InfoSepcialShop : InfoBase
{
	public int nameCode;
	public int descCode;
	public string iconName;

	public CostType costType;
	public float cost;
	public GoodsType goodsType;
	public int goodsCount;
	public string ProductId;
}
