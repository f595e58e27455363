/*
 * Shared constants: menu and resource names, index values for skills, shop items, meteors, star
 * skills and achievements, string tags compared with data, and tutorial flag keys, plus a mapper
 * from effect type names to EValueEffect.
 */
using UnityEngine;

public class Const
{
    /// <summary>
    /// -1 marks the absence of an int value or a ranking.
    /// </summary>
    public const int NULL_INT = -1;
    public const int NULL_RANKING = -1;

    public const int BASE_SHIP_UPGRADE_INDEX = 1;
    public const int BASE_SPINNER_UPGRADE_INDEX = 1;

    public const string MONSTER_ANIM_IDLE = "IDLE";
    public const string MONSTER_ANIM_HIT = "hit";

    public const string MENU_FIGHTER = "MenuFighter";
    public const string MENU_TROOPER = "MenuUnit";
    public const string MENU_STAR = "MenuStar";
    public const string MENU_SHOP = "MenuShop";
    public const string MENU_SHIP_UPGRADE = "MenuShipUpgrade";

    // FLAG
    public const int COST_TYPE_GOLD = 1;
    public const int COST_TYPE_JEWL = 2;
    
    /// <summary>
    /// Color names used as string keys.
    /// </summary>
    public const string COLOR_WHITE = "white";
    public const string COLOR_BLUE = "blue";
    public const string COLOR_GREEN = "green";
    public const string COLOR_YELLOW = "yellow";
    public const string COLOR_RED = "red";
    public const string COLOR_PURPLE = "purple";
    public const string COLOR_RAINBOW = "rainbow";

    public const string ICON_FIGHTER = "fighter_icon";
    public const string ICON_SPINNER = "spin_icon";
    public const string CATEGORY_FIGHTER = "fighter";
    public const string CATEGORY_SHOP = "shop";

    /// <summary>
    /// Skill indices.
    /// </summary>
    public const int INDEX_SKILL_BOMB = 1;
    public const int INDEX_SKILL_HOMING = 2;
    public const int INDEX_SKILL_HERO_COPY = 3;
    public const int INDEX_SKILL_AUTO_GOLD = 4;

    /// <summary>
    /// Shop item indices are not in ascending order; each value must match the shop data entry it
    /// names.
    /// </summary>
    public const int INDEX_SHOP_AUTO_SPIN = 3;
    public const int INDEX_SHOP_AD_AUTOSPIN = 13;
    public const int INDEX_SHOP_PINGPONG = 12;
    public const int INDEX_SHOP_RESETCOOLDOWN = 4;

    /// <summary>
    /// Meteor indices, numbered 1 to 7.
    /// </summary>
    public const int INDEX_METEOR_GOLD = 1;
    public const int INDEX_METEOR_JEWL = 2;
    public const int INDEX_METEOR_BOMBING = 3;
    public const int INDEX_METEOR_HEROCOPYCAT = 4;
    public const int INDEX_METEOR_AUTO = 5;
    public const int INDEX_METEOR_HOMMING = 6;
    public const int INDEX_METEOR_STAR = 7;

    /// <summary>
    /// Star skill indices, numbered 1 to 7.
    /// </summary>
    public const int STAR_SKILL_FIGHTER_ATK_UP = 1;

    public const int STAR_SKILL_BOMBING_ATK_UP = 2;

    public const int STAR_SKILL_CRITICAL_UP = 3;

    public const int STAR_SKILL_ABATAR_UP = 4;
    public const int STAR_SKILL_AUTO_UP = 5;
    public const int STAR_SKILL_GOLD_UP = 6;
    public const int STAR_SKILL_INBOUND_UP = 7;

    public const int FEVER_LEVEL_ULTRA = 6;

    // 플래그 참조
    public const string EFFECT_TYPE_RATIO = "ratio";
    public const string EFFECT_TYPE_SEC = "sec";    

    public const string TAG_POS = "Pos";
    public const string TAG_BIGSTAR = "BigStar";
    //상점 카테고리
    public const string CATEGORY_AD = "ad";
    public const string CATEGORY_SKILL = "skill";
    public const string CATEGORY_CASH = "cash";
    public const string CATEGORY_PINGPONG = "pingpong";
    public const string CATEGORY_GOLD = "gold";
    public const string CATEGORY_JEWEL = "jewel";
    public const string CATEGORY_AUTO_SPECIAL = "auto_special";
    public const string CATEGORY_AUTO_AD = "auto_ad";
    public const string CATEGORY_BREAK = "break";
    public const string CATEGORY_RESET_COOLDOWN = "reset_skill";
    public const string CATEGORY_BUY = "buy";
    public const string CATEGORY_RESET_SKILL = "reset_skill";
    public const string CATEGORY_EXCHANGE = "exchange";

    public static EValueEffect GetEffectType(string name)
    {
        // Matching is exact and case-sensitive; any other string, including null, falls to the
        // default and returns EValueEffect.Null.
        switch (name)
        {
            case "multi":
                return EValueEffect.Multi;
            case "per":
                return EValueEffect.Persent;
            case "rotate":
                return EValueEffect.Rotate;
            default:
                return EValueEffect.Null;
        }
    }

    public const int BASE_TROOPER_INDEX = 1;

    /// <summary>
    /// These indices are the keys in Archivement's switch and step and completion dictionaries, and
    /// each one has its own checker there.
    /// </summary>
    public const int ACHIVEMENT_INDEX_STAGE_CLEAR = 1;           // 스테이지 클리어
    public const int ACHIVEMENT_INDEX_LEVEL_UP = 2;              // 업그레이드
    public const int ACHIVEMENT_INDEX_SPIN_SPEED = 3;            // spin 에서 수명별
    public const int ACHIVEMENT_INDEX_TROOPER_GET = 4;           // 특정 대원 구매
    public const int ACHIVEMENT_INDEX_TROOPER_LEVEL_100 = 5;     // 대원 레벨업
    public const int ACHIVEMENT_INDEX_TROOPER_LEVEL_500 = 6;     // 대원 레벨업
    public const int ACHIVEMENT_INDEX_TROOPER_LEVEL_1000 = 7;    // 대원 레벨업
    public const int ACHIVEMENT_INDEX_SKILL_GET_ALL = 8;         // 모든 스킬 획득
    public const int ACHIVEMENT_INDEX_SKILL_MASTER_ALL = 9;      // 모든 스킬 달인 달성
    public const int ACHIVEMENT_INDEX_MONSTER_KILL_COUNT = 10;   // 총 몬스터 처치횟수
    public const int ACHIVEMENT_INDEX_STAR_GET = 11;             // 별 습득 개수
    public const int ACHIVEMENT_INDEX_INBOUND_COUNT = 12;        // 인바운딩 한 횟수

    // 전역적으로 사용하는 튜토리얼 플래그
    public const string FLAG_TUTORIAL_HOW_TO = "tutorial_how_to";
    public const string FLAG_TUTORIAL_WEAPON_UPGRADE = "tutorial_weapon_upgrade";
	public const string FLAG_TUTORIAL_TROOPER_BUY = "tutorial_trooper_buy";
    public const string FLAG_TUTORIAL_BOMBING_BUY = "tutorial_bombing_buy";
    public const string FLAG_TUTORIAL_SPIN_SPEED_UPGRADE = "tutorial_spin_speed_upgrade";
    public const string FLAG_TUTORIAL_DESC_ARCHIEVEMENT = "tutorial_desc_archievement";
    public const string FLAG_TUTORIAL_PINGPONG = "tutorial_pingpong";
    public const string FLAG_TUTORIAL_SHOP = "tutorial_shop";
    public const string FLAG_TUTORIAL_METEOR = "tutorial_meteor";
    public const string FLAG_TUTORIAL_INBOUND = "tutorial_inbound";
    public const string FLAG_TUTORIAL_STAR_USING = "tutorial_star_using";
    public const string FLAG_TUTORIAL_FEVER_SHOW = "tutorial_fever_show";
    public const string FLAG_TUTORIAL_ULTRA_FEVER_ACTIVE = "tutorial_ultrafeverActive";
}
