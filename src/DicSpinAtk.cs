/*
 * Loads spin attack rows once into a private static dictionary keyed by index, parsing base and
 * per-level attack and cost as BigInt. MaxLevel records the largest row index, not the level_max
 * column of any row.
 */
using System.Collections.Generic;

public class DicSpinAtk
{
    public static int MaxLevel
    {
        get;
        private set;
    }

    public static InfoSpinAtk Data(int index)
	{
		return mDicData[index];
	}

	public static void Ready(string path)
	{
		if (mDicData != null) return;

		mDicData = new Dictionary<int, InfoSpinAtk>();
		DicParser dp = DicParser.Read(path);
		InfoSpinAtk info = null;
        // Reset to -1 before reading, so an empty table leaves -1, and indexes 1 to 30 leave 30.
        MaxLevel = -1;
		while (dp.Next())
		{
			info = new InfoSpinAtk();
			info.index = dp.GetInt("index");
			info.type = EItemType.WeaponAtk;			
			info.nameCode = dp.GetInt("name_code");
			// Each row's own level cap, separate from the static MaxLevel.
			info.maxLevel = dp.GetInt("level_max");
			info.weaponPrefab = dp.GetString("weapon_prefab");
			info.weaponColor = dp.GetString("weapon_color");
			info.baseAtk = new BigInt(dp.GetString("atk"));
			info.baseCost = new BigInt(dp.GetString("cost"));
			info.increaseAtk = new BigInt(dp.GetString("inc_atk"));
			info.increaseCost = new BigInt(dp.GetString("inc_cost"));
            mDicData.Add(info.index, info);            
            if (info.index > MaxLevel) MaxLevel = info.index;
        }
	}

    static Dictionary<int, InfoSpinAtk> mDicData = null;
}

public class InfoSpinAtk : InfoBase
{
	public int nameCode;
	public int maxLevel;
	public string weaponPrefab;
	public string weaponColor;
	public BigInt baseAtk;
	public BigInt baseCost;
	public BigInt increaseAtk;
	public BigInt increaseCost;	
}
