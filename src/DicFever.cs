/*
 * Loads the fever table once into a static dictionary keyed by index and records the largest index
 * in maxIndex. Each row carries its unlock stage, numeric options, an open cost whose type text is
 * converted through GameEnum.ToCostType, and two store product ids that the row object keeps
 * privately. Callers read rows through Data or dicData after Ready has run.
 */
using System.Collections.Generic;

public class DicFever
{
    private static Dictionary<int, InfoFever> mDicData;
    /// <summary>
    /// Starts at 1 and only grows during Ready, so it holds the larger of 1 and the highest index
    /// read.
    /// </summary>
    public static int maxIndex = 1;

    public static Dictionary<int, InfoFever> dicData
    {
        get
        {
            return mDicData;
        }
    }

    public static InfoFever Data(int index)
    {
        return mDicData[index];
    }

    public static void Ready(string path)
    {
        if (mDicData != null) return;
        mDicData = new Dictionary<int, InfoFever>();
        DicParser dp = DicParser.Read(path);
        InfoFever info = null;
        while (dp.Next())
        {
            info = new InfoFever();
            info.index = dp.GetInt("index");
            info.title_code = dp.GetInt("title");
            info.fever_title_sprite_name = dp.GetString("fever_title_sprite_name");
            info.open_stage = dp.GetInt("open_stage");
            info.open_next = dp.GetInt("open_next");
            info.spin_atk_x2 = dp.GetInt("spin_atk_x2");
            info.spin_atk_x3 = dp.GetInt("spin_atk_x3");
            info.skill_auto_spin = dp.GetInt("skill_auto_spin");
            // Column names must match the header text exactly, including characters such as the
            // slash here.
            info.cool_time_half = dp.GetInt("cool_time_1/2");
            info.skill_drop_jewel = dp.GetInt("skill_drop_jewel");
            info.skill_drop_star = dp.GetInt("skill_drop_star");

            info.openCostType = GameEnum.ToCostType(dp.GetString("buy_cost_type"));
            // Parsed with the invariant culture, so a value such as 0.99 reads the same on every
            // device locale.
            info.openCost = dp.GetFloat("buy_cost");

            info.SetProductIdAos(dp.GetString("product_id_aos"));
            info.SetProductIdIos(dp.GetString("product_id_ios"));
            
            if (maxIndex < info.index) maxIndex = info.index;
            mDicData.Add(info.index, info);
        }
    }
}

public class InfoFever
{
    public int index;
    public int title_code;
    public string fever_title_sprite_name;
    public int open_stage;
    public int open_next;
    public CostType openCostType;
    public float openCost;
    public int spin_atk_x2;
    public int spin_atk_x3;
    public int skill_auto_spin;
    public int cool_time_half;
    public int skill_drop_jewel;
    public int skill_drop_star;

    private string mProductIdAos;
    private string mProductIdIos;

    public void SetProductIdAos(string id)
    {
        mProductIdAos = id;
    }

    public void SetProductIdIos(string id)
    {
        mProductIdIos = id;
    }

    /// <summary>
    /// Returns the id stored by SetProductIdAos.
    /// </summary>
    public string ProductId
    {
        get => mProductIdAos;
    }
}
