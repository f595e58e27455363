/*
 * Loads skill rows once into the public static dicData keyed by index. Besides fixed fields, each
 * row gets a per-level cost list built by GetCostTable from columns cost_1 up to cost_N, where N
 * is the row's level_max, so the number of cost columns read varies per row.
 */
using System.Collections.Generic;

public class DicSkill
{

    public static InfoSkill Data(int index)
    {
        return dicData[index];
    }

    public static void Ready(string path)
    {
        if (dicData != null) return;
        dicData = new Dictionary<int, InfoSkill>();
        DicParser dp = DicParser.Read(path);
        InfoSkill info = null;
        while (dp.Next())
        {
            info = new InfoSkill();
            info.index = dp.GetInt("index");
            info.type = EItemType.SKill;
            info.nameCode = dp.GetInt("name_code");
            info.iconName = dp.GetString("icon_name");
            info.BaseIconName = dp.GetString("icon_base");
            info.DescCode = dp.GetInt("desc_code");
            info.Category = dp.GetString("category");
            // maxLevel must be read before GetCostTable below, which uses it to decide how many
            // cost columns to read.
            info.maxLevel = dp.GetInt("level_max");
            info.condition = dp.GetInt("condiotion");
            info.duration = dp.GetInt("duration");
            info.delay = dp.GetInt("delay");
            info.effect = dp.GetInt("effect");
            info.effectIncrase = dp.GetInt("inc_effect");
            info.effectType = Const.GetEffectType(dp.GetString("effect_type"));

            info.costType = dp.GetInt("cost_type");
            info.costTable = GetCostTable(info.maxLevel, dp);
            dicData.Add(info.index, info);
        }
    }

    /// <summary>
    /// Reads the parser's current row, so it must be called after Next and before the next call to
    /// it. For maxLevel 3 it reads cost_1, cost_2 and cost_3 into positions 0 to 2; 0 or less gives
    /// an empty list, and a missing column throws.
    /// </summary>
    public static List<BigInt> GetCostTable(int maxLevel, DicParser parser)
    {
        List<BigInt> list = new List<BigInt>();
        for (int i = 0; i < maxLevel; i++)
        {
            list.Add(new BigInt(parser.GetString("cost_" + (i + 1))));
        }
        return list;
    }

    static public Dictionary<int, InfoSkill> dicData = null;
}

public class InfoSkill : InfoBase
{
    public int nameCode;
    public int maxLevel;
    public string iconName;
    public string BaseIconName;
    public int DescCode;
    public string Category;
    public int condition;
    public int duration;
    public int delay;
    public int effect;
    public int effectIncrase;
    public EValueEffect effectType;
    public List<BigInt> costTable;
    public int costType;
}
