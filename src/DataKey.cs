/*
 * Integer keys under which systems read and write their values in a PSaveKit, grouped mostly by
 * tens per system. For example, DataCollector uses 81 to 83 and FeverManager uses 91. All values
 * are distinct. Each one must stay fixed, because data saved under an old number would no longer
 * be found after a change. The class holds only constants.
 */
using UnityEngine;

public class DataKey : MonoBehaviour {

	/// <summary>
	/// Monster progress keys come first, then the spin upgrade keys from 11.
	/// </summary>
	public const int MonsterIndex 					= 1;
	public const int MonsterBossFail 				= 2;
	public const int MonsterIndexBossFail 			= 3;
	public const int MonsterLastestIndex 			= 4;
	public const int SpinAtkIndex 					= 11;
	public const int SpinAtkIncrease 				= 12;
	public const int SpinSpeedIndex 				= 13;

	/// <summary>
	/// Player currency keys run 21 to 23; InboundCount through Level continue at 24 to 28.
	/// </summary>
	public const int PlayerCoin 					= 21;
	public const int PlayerStar 					= 22;
	public const int PlayerJewl 					= 23;

	public const int InboundCount 					= 24;				//서버접속 몇회?			

	public const int DateTimeGameStarted			= 25;				//게임을 처음 접속한 날짜를 기록. 로테이션용

	public const int PlayerMonsterKillCount 		= 26;
	public const int PlayerStarGetCount 			= 27;

	public const int Level 							= 28;



	public const int TIME_MACINE 					= 30;
	/// <summary>
	/// Exp, the ship piece and the ship upgrade keys use the 200s, out of the file's numeric order.
	/// </summary>
	public const int Exp 							= 200;
	public const int PlayerShipPiece 				= 201;

	public const int Trooper 						= 31;

	public const int SkillUsedTime 					= 41;
	public const int SkillLevel 					= 42;

	public const int StarLevel 						= 51;

	public const int AdTimer_Index					= 61;
	public const int AdTimer_Time 					= 62;

	public const int Achivement_Step				= 71;
	public const int Achivement_Complete			= 72;
	public const int Achivement_Reward				= 73;

	public const int DataCollector_AmountGold		= 81;
	public const int DataCollector_AmountJewel		= 82;
	public const int DataCollector_AmountStar		= 83;

	public const int Fever_Level					= 91;

	public const int Homework 						= 101;

	public const int Tutorial_Finish				= 111;

	public const int BreakPingPong_EndTime			= 120;

	public const int SAVEMANAGER_DATETIME			= 130;

	public const int Falg_Saved						= 140;

	public const int SEPCIAL_SHOP_SELECTED_GOODS	= 150;
	public const int SEPCIAL_SHOP_BUY_COUNT			= 151;
	public const int SEPCIAL_SHOP_REFRESH_TIME		= 152;
	public const int SEPCIAL_SHOP_REFRESH_BUYCOUNT_DATE		= 153;
	public const int SEPCIAL_SHOP_CONSUMED_GOODS	= 154;

	public const int AUTOSPIN70_END_DATE			= 160;

	public const int SHIP_UPGRADE_SHIP_INDEX		= 202;
	public const int SHIP_UPGRADE_SPINNER_INDEX		= 203;
    public const int SHIP_UPGRADE_HAS_SHIP_INDEX    = 204;
    public const int SHIP_UPGRADE_HAS_SPINNER_INDEX = 205;

    /// <summary>
    /// Rating and social rank each have one key, in the 300s and 400s.
    /// </summary>
    public const int RATING_COUNT = 303;

    public const int SOCIAL_LASTEST_RANK = 401;
}
