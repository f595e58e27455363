/*
 * Builds the display strings for skills, stars, shop items, costs and upgrades. Most methods fetch
 * a localized template from DicLng by a row's description code and fill its placeholders with
 * values from GmCalc or the row, so the matching dictionaries must be ready first. Skill and shop
 * text is chosen by switching on the row's index or subcategory, and unmatched cases fall back to
 * an error message, an empty string or the unfilled template.
 */
using UnityEngine;


public class GameDesc
{

	/// <summary>
	/// Short value text for a skill button: the index picks one of four formatters, each printing a
	/// computed value followed by a unit string; any other index returns Msg.Error_Unknown.
	/// </summary>
	public static string SkillBtnDesc(InfoSkill info, int level)
	{
		switch (info.index)
		{
			case Const.INDEX_SKILL_BOMB: return SkillBtnDesc_Bomb(info, level);
			case Const.INDEX_SKILL_HOMING: return SkillBtnDesc_Homing(info, level);
			case Const.INDEX_SKILL_HERO_COPY: return SkillBtnDesc_HeroCopy(info, level);
			case Const.INDEX_SKILL_AUTO_GOLD: return SkillBtnDesc_AutoGold(info, level);
		}
		return Msg.Error_Unknown;
	}

	public static string SkillBtnDesc_Bomb(InfoSkill info, int level)
	{
		string s = $"{GmCalc.Skill_SkilBomb_Dmg(info, level)}{Msg.MULTI}";
		return s;
	}

	public static string SkillBtnDesc_Homing(InfoSkill info, int level)
	{
		string s = $"{GmCalc.Skill_Homing_Value(info, level)}%";
		return s;
	}

	public static string SkillBtnDesc_HeroCopy(InfoSkill info, int level)
	{
		string s = $"{GmCalc.Skill_HeroCopy_ShootPerSec(info, level)}{Msg.BUN}";
		return s;
	}

	public static string SkillBtnDesc_AutoGold(InfoSkill info, int level)
	{
		string s = $"{GmCalc.Skill_AutoGold_ActiveTime(info, level)}{Msg.SEC}";
		return s;
	}


	/// <summary>
	/// Full description for the four known skills at the player's current level; other indexes give
	/// Msg.Error_Unknown.
	/// </summary>
	public static string SkillDesc(InfoSkill info)
	{
		switch (info.index)
		{
			case Const.INDEX_SKILL_BOMB: return SkillDesc_Bomb(info);
			case Const.INDEX_SKILL_HOMING: return SkillDesc_Homing(info);
			case Const.INDEX_SKILL_HERO_COPY: return SkillDesc_HeroCopy(info);
			case Const.INDEX_SKILL_AUTO_GOLD: return SkillDesc_AutoGold(info);
		}
		return Msg.Error_Unknown;
    }

    private static string SkillDesc_Homing(InfoSkill info)
    {
        // Defaults to level 1, so a skill absent from skillLevel is described at level 1.
        int level = 1;
        if (PlayerInfo.Ins.skillLevel.ContainsKey(info.index) == true)
        {
            level = PlayerInfo.Ins.skillLevel[info.index];
        }
        return string.Format(DicLng.Data(info.DescCode), GmCalc.Skill_Homing_Value(info, level));
    }

    private static string SkillDesc_HeroCopy(InfoSkill info)
    {
        int level = 1;
        if (PlayerInfo.Ins.skillLevel.ContainsKey(info.index) == true)
        {
            level = PlayerInfo.Ins.skillLevel[info.index];
        }
        // Cast to int before formatting, and filled as placeholder 0 with shots per second as
        // placeholder 1.
        var duration = (int)GmCalc.Skill_HeroCopy_Duration(info, level);
        return string.Format(DicLng.Data(info.DescCode), duration, GmCalc.Skill_HeroCopy_ShootPerSec(info, level));
    }

    private static string SkillDesc_AutoGold(InfoSkill info)
    {
        int level = 1;
        if (PlayerInfo.Ins.skillLevel.ContainsKey(info.index) == true)
        {
            level = PlayerInfo.Ins.skillLevel[info.index];
        }
        return string.Format(DicLng.Data(info.DescCode), GmCalc.Skill_AutoGold_ActiveTime(info, level));
    }

    public static string SkillDesc_Bomb(InfoSkill info)
    {
        int level = 1;
        if (PlayerInfo.Ins.skillLevel.ContainsKey(info.index) == true)
        {
            level = PlayerInfo.Ins.skillLevel[info.index];
        }
        return string.Format(DicLng.Data(info.DescCode), GmCalc.Skill_SkilBomb_Dmg(info, level));
    }


    public static string StarItemDesc(InfoStar info)
    {
        string s = DicLng.Data(info.descCode);
        return string.Format(s, GmCalc.StarEffect(info, GameLevel.StarLevel(info.index)));
    }

    public static string StarBtnDesc(int index)
    {
        InfoStar info = DicStar.Data(index);
        int level = GameLevel.StarLevel(index);
        // The button shows the gain from the next level: if the effect is 10 at the current level
        // and 15 at the next, the value passed is 5, with the symbol for the effect type.
        int nextLevelEffect = GmCalc.StarEffect(info, level + 1);
        int effect = GmCalc.StarEffect(info, level);
        return string.Format(FixMsg.PLUS_X_X, nextLevelEffect - effect, EffectTypeToSymbol(info.effectType));
    }

    public static string ShopItemDesc(InfoShop info)
    {
        string s = DicLng.Data(info.descCode);
        // Template arguments depend on the subcategory; buy, reset-skill and unknown subcategories
        // return the template unformatted.
        switch (info.subCategory)
        {
            case Const.CATEGORY_GOLD:            
                // Gold rewards scale with the current monster's gold: a reward of 3 shows three
                // times monsterGold, formatted by ToGameDisplay.
                s = string.Format(s, (Monster.ins.monsterGold * info.reward).ToGameDisplay());
                break;
            case Const.CATEGORY_JEWEL:            
                s = string.Format(s, info.reward);
                break;
            case Const.CATEGORY_AUTO_SPECIAL:
                s = string.Format(s, GmCalc.Skill_AutoJewl_ActiveTime());
                break;
            case Const.CATEGORY_BREAK:            
                s = string.Format(s, info.reward);
                break;
            case Const.CATEGORY_BUY:
            case Const.CATEGORY_RESET_SKILL:
                break;
            case Const.CATEGORY_AUTO_AD:
                // Auto-ad text shows the fixed ad autospin time from GameSetting rather than a row
                // value.
                s = string.Format(s, GameSetting.ADS_AUTOSPIN_TIME); 
                break;                
            default:break;
        }
        return s;
    }

    /// <summary>
    /// Maps the two known cost type constants to labels; any other value gives Msg.Error_Unknown.
    /// </summary>
    public static string CostType(int costType)
    {
        switch(costType)
        {
            case Const.COST_TYPE_GOLD: return FixMsg.CostGold;
            case Const.COST_TYPE_JEWL: return FixMsg.CostJewl;
        }
        return Msg.Error_Unknown;
    }
    /// <summary>
    /// Ratio effects get a percent suffix, second effects a seconds suffix, and anything else an
    /// empty string, so unknown types show a bare number.
    /// </summary>
    public static string EffectTypeToSymbol(string effectType)
    {
        switch (effectType)
        {
            case Const.EFFECT_TYPE_RATIO:
                return FixMsg.PERSENT;
            case Const.EFFECT_TYPE_SEC:
                return FixMsg.SECOND;
        }
        return string.Empty;
    }
    /// <summary>
    /// Matches only the exact lower-case texts jewel and gold; anything else returns an empty
    /// string.
    /// </summary>
    public static string ToName(string moneyType)
    {
        switch (moneyType)
        {
            case "jewel": return Msg.JEWEL;
            case "gold": return Msg.GOLD;
        }
        return string.Empty;
    }
    /// <summary>
    /// Builds the confirmation text for the shop's auto spin item: the cost cast to int, the item's
    /// localized name and the active time fill placeholders 0, 1 and 2 in that order.
    /// </summary>
    public static string AskAutoSpecialUsing()
    {
        InfoShop info = DicShop.Data(Const.INDEX_SHOP_AUTO_SPIN);
        float time = GmCalc.Skill_AutoJewl_ActiveTime();
        int cost = (int)GameCost.Shop(info);
        string name = DicLng.Data(info.nameCode);
        string msg = string.Format(Msg.ASK_BUY_SKILL, cost, name, time);
        return msg;
    }
    public static string ShipUpgradeDescFighterAtk(InfoShipUpgrade infoShipUpgrade)
    {
        return string.Format(Msg.SHIP_UPGRADE_FIGHTER_ATK, infoShipUpgrade.fighterAtk);
    }
    public static string ShipUpgradeDescFighterRpm(InfoShipUpgrade infoShipUpgrade)
    {
        return string.Format(Msg.SHIP_UPGRADE_FIGHTER_RPM, infoShipUpgrade.fighterRpm);
    }
    public static string ShipUpgradeDescTrooperAtk(InfoShipUpgrade infoShipUpgrade)
    {
        return string.Format(Msg.SHIP_UPGRADE_TROOPER_ATK, infoShipUpgrade.trooperAtk);
    }
    public static string ShipUpgradeDescTrooperAtkSpd(InfoShipUpgrade infoShipUpgrade)
    {
        return string.Format(Msg.SHIP_UPGRADE_TROOPER_ATKSPD, infoShipUpgrade.trooperAtkSpd);
    }

    /// <summary>
    /// Uses the same fighter RPM template as the ship upgrade text, filled with the spinner row's
    /// value.
    /// </summary>
    public static string SpinnerUpgradeDescFighterRpm(InfoSpinnerUpgrade infoSpinnerUpgrade)
    {
        return string.Format(Msg.SHIP_UPGRADE_FIGHTER_RPM, infoSpinnerUpgrade.fighterRpm);
    }
    public static string SpinnerUpgradeDescFeverGauge(InfoSpinnerUpgrade infoSpinnerUpgrade)
    {
        return string.Format(Msg.SPINNER_UPGRADE_FEVER_GAUGE, infoSpinnerUpgrade.feverGauge);
    }
    public static string SpinnerUpgradeDescBlastGauge(InfoSpinnerUpgrade infoSpinnerUpgrade)
    {
        return string.Format(Msg.SPINNER_UPGRADE_BLAST_GAUGE, infoSpinnerUpgrade.blastGauge);
    }
    
    /// <summary>
    /// Looks the skill type up in DicTrooperSkillDetail.dicDataByType, then fills that entry's
    /// localized description with the value.
    /// </summary>
    public static string TrooperSkill(TrooperSkillType skillType, float value)
    {
        InfoTrooperSkillDetail infoTrooperSkillDetail = DicTrooperSkillDetail.dicDataByType[skillType];
        string desc = DicLng.Data(infoTrooperSkillDetail.descCode);
        desc = string.Format(desc, value);
        return desc;
    }
}
