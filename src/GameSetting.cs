using UnityEngine;

/// <summary>
/// Global tuning values, store product ids and fixed limits read across gameplay, ads and
/// purchases.
/// </summary>
public class GameSetting  {
	/// <summary>
	/// 리뷰 별점 묻기 스테이지
	/// </summary>
	public const int RATING_VIEW_STAGE = 50 + 1;

    /// <summary>
    /// 보스 스테이지시 플레이타임
    /// </summary>
    public const float BOSS_PLAY_TIME = 30;

    /// <summary>메테오 반복 시간</summary>
    public const float METEOR_LOOP_TIME = 60.0f;

    /// <summary>
    /// Mutable at runtime; when true, social rank download fails at once instead of calling the
    /// play services.
    /// </summary>
    public static bool IsGeust = false;

    /// <summary>
    /// 가챠 환생 비용
    /// </summary>
    public const int GACHA_GEM = 50;

    /// <summary>Fever 시간</summary>
    public const float FEVER_TIME = 30f;
    /// <summary>Fever 오토스핀 시간</summary>
    public const float FEVER_AUTO_SPIN_TIME = 20;

    /// <summary>Fever 보너스 획득 보석</summary>
    public const int FEVER_DROP_JEWEL = 1;
    /// <summary>Fever 보너스 획득 별조각</summary>
    public const int FEVER_DROP_STAR = 1;
    /// <summary>Fever 게이지 감소 수치</summary>
    public const float FEVER_DECREASE = 0.05f;
    /// <summary>Fever 게이지 감소 기준</summary>
    public const float FEVER_DECREASE_LINE = 600f;

    /// <summary>오토 스핀 광고 Auto Active Time</summary>
    public const int ADS_AUTOSPIN_TIME = 60;
    /// <summary>Trooper Yoda 기본 보유 제한</summary>
    public const int BASE_TROOPER = 1;
    /// <summary>Trooper Yoda 신규 구입 레벨</summary>
    public const int BASE_TROOPER_LV = 1;

    /// <summary>Trooper에 공통으로 부여되는 attack speed</summary>
    public const float TROOPER_BASE_ATTACK_SPEED = 1f;


    /// <summary> 핑퐁모드 체력 감소 </summary>
    public const float PING_PONG_HP_REDUCE = 0.25f;
    /// <summary>핑퐁모드 골드 획득 배수</summary>
    public const float PING_PONG_GOLD_MULTI = 5;

    /// <summary>유닛크리티컬 찬스</summary>
    public const int CriticalBaseChance = 6;
    /// <summary>유닛크리티컬 이펙트 </summary>
    public const int CriticalBaseEffect = 13;

    // Ad Setting
    /// <summary>
    /// Android Game Id
    /// </summary>
    public const string UNITY_ADS_CODE = "YOUR_UNITY_ADS_GAME_ID";

    /// <summary>잼 1개 추가 구입</summary>
    public const string PRODUCT_ID_ZEM_1 = "zem1";
    /// <summary>잼 18개 구입</summary>
    public const string PRODUCT_ID_ZEM_2 = "zem2";
    /// <summary>잼 193개 구입</summary>
    public const string PRODUCT_ID_ZEM_3 = "zem3";
    /// <summary>잼 499개 구입</summary>
    public const string PRODUCT_ID_ZEM_4 = "zem4";
    /// <summary>잼 1,889개 구입</summary>
    public const string PRODUCT_ID_ZEM_5 = "zem5";
    /// <summary>잼 5,499개 구입</summary>
    public const string PRODUCT_ID_ZEM_6 = "zem6";
    /// <summary>오토파일럿 1일 구입</summary>
    public const string PRODUCT_ID_AUTOPILOT_1D = "autopilot_1d";
    /// <summary>오토파일럿 7일 구입</summary>
    public const string PRODUCT_ID_AUTOPILOT_7D = "autopilot_7d";
    /// <summary>오토파일럿 28일 구입</summary>
    public const string PRODUCT_ID_AUTOPILOT_25D = "autopilot_28d";
    /// <summary>오토파일럿 1년 구입</summary>
    public const string PRODUCT_ID_AUTOPILOT_1Y = "autopilot_1y";
    /// <summary>고장난핑퐁 1일 구입</summary>
    public const string PRODUCT_ID_BREAK_PINGPONG_1D = "brokenpingpong_1d";
    /// <summary>고장난핑퐁 7일 구입</summary>
    public const string PRODUCT_ID_BREAK_PINGPONG_7D = "brokenpingpong_7d";
    /// <summary>고장난핑퐁 28일 구입</summary>
    public const string PRODUCT_ID_BREAK_PINGPONG_28D = "brokenpingpong_28d";
    /// <summary>고장난핑퐁 1년 구입</summary>
    public const string PRODUCT_ID_BREAK_PINGPONG_1Y = "brokenpingpong_1y";
    /// <summary>스타피스 100개 구입</summary>
    public const string PRODUCT_ID_STAR_PIECE_100 = "star_100";
    /// <summary>스타피스 500개 구입</summary>
    public const string PRODUCT_ID_STAR_PIECE_500 = "star_500";
    /// <summary>스타피스 1,000개 구입</summary>
    public const string PRODUCT_ID_STAR_PIECE_1000 = "star_1000";
    /// <summary>타임머신 구입</summary>
    public const string PRODUCT_ID_TIMEMACHINE = "timemachine";
    /// <summary>Fever Light 구입</summary>
    public const string PRODUCT_ID_FEVER_LIGHT = "light_fever";
    /// <summary>Fever Normal 구입</summary>
    public const string PRODUCT_ID_FEVER_NORMAL = "normal_fever";
    /// <summary>Fever Super 구입</summary>
    public const string PRODUCT_ID_FEVER_SUPER = "super_fever";
    /// <summary>Fever Mega 구입</summary>
    public const string PRODUCT_ID_FEVER_MEGA = "mega_fever";
    /// <summary>Fever Ultra 구입</summary>
    public const string PRODUCT_ID_FEVER_ULTRA = "ultra_fever";

    // JavisShop setting
    public const int FULL_SPECIAL_ITEM_BUY_COUNT = 2;
}

/// <summary>
/// Despite the name, returns the stored skill timestamp for the slot as is; the index must exist in
/// skillUsedTime.
/// </summary>
public class GameTime{
    public static System.DateTime SkillNextAbleTime(int index){
        return PlayerInfo.Ins.skillUsedTime[index];
    }
}
