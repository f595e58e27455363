/*
 * Loads shop rows once into the public static dicData keyed by index. Each row keeps text codes, a
 * category and a subcategory, which GameDesc.ShopItemDesc switches on, a sort value, the cost type
 * as raw text, a float cost, a reward and a product id.
 */
using System.Collections.Generic;

public class DicShop
{

	public static InfoShop Data(int index)
	{
		return dicData[index];
	}

	public static void Ready(string path)
	{
		if (dicData != null) return;
		dicData = new Dictionary<int, InfoShop>();
		DicParser dp = DicParser.Read(path);
		InfoShop info = null;
		while (dp.Next())
		{
			info = new InfoShop();
			info.index = dp.GetInt("index");
			info.type = EItemType.Shop;
			info.nameCode = dp.GetInt("name_code");
			info.descCode = dp.GetInt("desc_code");			
			// show_desc is stored as a number, while active below is text that is true only when
			// it reads exactly TRUE.
			info.showDesc = DicUtil.IntToBool(dp.GetInt("show_desc"));
			info.category = dp.GetString("category");
			info.subCategory = dp.GetString("subcategory");
			info.active= dp.GetBool("active");
			info.sort = dp.GetInt("sort");
			info.icon = dp.GetString("icon");
			info.costType = dp.GetString("type_cost");
			info.cost = dp.GetFloat("cost");
			info.reward = dp.GetInt("reward");
            info.delay = dp.GetInt("delay");
            info.productId = dp.GetString("product_id");
			dicData.Add(info.index, info);
		}
	}

	static public Dictionary<int, InfoShop> dicData = null;
}

public class InfoShop : InfoBase
{
	public int nameCode;
	public int descCode;
	public bool showDesc;
	public string category;
	public string subCategory;
	public bool active;
	public int sort;
	public string icon;
	
	public string costType;
	public float cost;
	public int reward;
    public int delay;
    public string productId;

}
