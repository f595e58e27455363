using UnityEngine;

/// <summary>
/// Each property looks up its text in DicLng by a fixed numeric key on every read, so the result
/// follows the current language and is never cached here. Keys run mostly upward from 40001, with
/// gaps where no property is defined. A property's name and its key number must stay paired;
/// reusing a number shows the wrong message wherever either property is read.
/// </summary>
public class Msg {

	/// <summary>
	/// The Korean comment under each property shows the text expected for its key. The lookup
	/// itself goes only by the number, so editing that comment changes nothing at run time.
	/// </summary>
	public static string SPIN_SPEED { get { return DicLng.Data(40001);}}
    // "돌진 속도"
	public static string CUR_DPS {get { return DicLng.Data(40002);}}
    // "초당 공격력"
	public static string FIGHTER_DMG {get { return DicLng.Data(40003);}}
    // "함재기 공격력"
	public static string UNIT_DMG {get { return DicLng.Data(40004);}}
    // "용병 공격력"
    public static string ASK_QUIT_APPLICATION {get { return DicLng.Data(40005); }}
    // "게임을 종료시키겠습니까?";
    // - 게임을 종료합니다.
	// - 혹시몰라 종료 여부 묻습니다.
	public static string BUY_X {get { return DicLng.Data(40006);}}
    // "{0}구입"

	public static string BUY {get { return DicLng.Data(40007);}}
	// "구입하기"
    public static string UPGRADE {get { return DicLng.Data(40008);}}
    // "업그레이드"
    public static string MAX_LEVEL {get { return DicLng.Data(40009);}}
    // "최고 레벨"
	public static string SPIN_SPEED_PER_MIN {get { return DicLng.Data(40010);}}
    // "분당 Spin수"
	public static string X_STAR {get { return DicLng.Data(40011);}}
    // "{0}별"
	public static string MULTI {get { return DicLng.Data(40012);}}
    // "배수"
	public static string BUN {get { return DicLng.Data(40013);}}
    // "번"
	public static string SEC {get { return DicLng.Data(40014);}}
    // "초"
    public static string JEWEL {get { return DicLng.Data(40015);}}
    // "젬"
    public static string GOLD {get { return DicLng.Data(40016);}}
    // "골드"
    // 인바운드
	public static string DO_INBOUND {get { return DicLng.Data(40017);}}
    // "인바운드"
	public static string DESC_BTN_INBOUND {get { return DicLng.Data(40018);}}
    // "진행 중인 내 모든 미사일이 화면 오른쪽으로 이동합니다."
	public static string ASK_INBOUND {get { return DicLng.Data(40019);}}

    // 광고 보고 보석받기
	public static string SEE_AD {get { return DicLng.Data(40020);}}
    // "광고 보기"
	public static string JEWEL_X {get { return DicLng.Data(40021);}}
    // "보석 {0}개"
	public static string X_WON {get { return DicLng.Data(40022);}}
    // "{0}원"
	public static string AD_NOT_READY {get { return DicLng.Data(40023);}}
    // "준비된 광고가 없습니다."
    public static string AD_REWARD_GOLD {get { return DicLng.Data(40024);}}
    // "광고 보상으로 골드를 획득했습니다."
    public static string AD_REWARD_JEWL {get { return DicLng.Data(40025);}}
    // "젬 획득"
    
	public static string AUTO_ALREADY_ACTIVE {get { return DicLng.Data(40026);}}
    // "이미 자동 발사장치가 사용 중입니다."
    public static string ASK_BUY_SKILL {get { return DicLng.Data(40027);}}
    // "{0}초 동안 적용하시겠습니까?"
    public static string ASK_BUY_SKILL_RESET_COOLDOWN {get { return DicLng.Data(40028);}}
    // "{0} 파치|슬 보유하고 있음. {0} 파치|슬 소비하고 이 스킬|스킬 쿨타임을 초기화하겠습니까?"

    public static string REWARD_GAIN {get { return DicLng.Data(40029);}}
    // "보상획득"
    public static string PROCESSING {get { return DicLng.Data(40030);}}
    // "처리중입니다."
    public static string Error_Unknown {get { return DicLng.Data(40031);}}
    // "알 수 없습니다."
    public static string Error_AlreadyMaxLevel {get { return DicLng.Data(40032);}}
    // "이미 레벨이 최대치입니다."
    public static string Error_LackGold {get { return DicLng.Data(40033);}}
    // "골드가 부족합니다."
    public static string Error_LackJewel {get { return DicLng.Data(40034);}}
    // "젬이 부족합니다."
    public static string Error_LackStar {get { return DicLng.Data(40035);}}
    // "별이 부족합니다."
    public static string Error_AlreadyHave {get { return DicLng.Data(40036);}}
    // "이미 소유중으로 구매할 수 없습니다."
    public static string Error_Skipped {get { return DicLng.Data(40037);}}
    // "해당 의도대로 처리하지 않았습니다."
    public static string ANY_SKILL_ACTIVE {get { return DicLng.Data(40038);}}
    // "지금 사용순서에 있는 스킬이 있음으로 쿨타임을 초기화 시킬 수 없습니다."
    public static string SKILL_NOT_IN_COOLDOWN {get { return DicLng.Data(40039);}}
    // "해당 스킬은 쿨타임 상태가 아님으로 초기화 할 수 없습니다."
	public static string BUY_ALREADY_PROCESSING {get { return DicLng.Data(40040);}}
	// "이미 구매 로직이 수행중 입니다."

	// [중요] 구매 가능한 아이템이 변경되지 않는 한, 아래 2개 키의 자리는 변경하지 않도록 항상 신경쓰도록. 
	public static string BUY_CASH_WAIT_ALLOW {get { return DicLng.Data(40041);}}

	/// <summary>
	/// This key and the one above keep the fixed positions the comment above them calls for.
	/// Renumbering either one changes which text the purchase flow reads.
	/// </summary>
	public static string BUY_SUCCESS_BUY_CASH {get { return DicLng.Data(40042);}}
	
//	@   -	권한이 없어 구매에 실패하였습니다.
	public static string WAIT_FOR_BUY_ALLOW_BY_PARENT {get { return DicLng.Data(40043);}}
	//	-	부모님 권한 허용 요청 후, 권한을 받지 못하였습니다.
	public static string FAIL_BUY_ALLOW {get { return DicLng.Data(40044);}}
	//	-	개발자에게 문의해주십시오. Allow Processing 상태가 잘못되었습니다.
	public static string PRODUCT_NOT_EXIST {get { return DicLng.Data(40045);}}
	//	-	아이템이 등록되지 않았습니다.
	public static string UNITY_INAPP_NOT_INIT {get { return DicLng.Data(40046);}}
	//	-	구매 로직 자체가 초기화가 되지 않았습니다.

    ///////////////////// 로딩창 텍스트
    public static string READY_WORLD { get { return DicLng.Data(40047);}}
    // 세계 준비하는 중
    public static string READY_GOOGLE_LOGIN { get { return DicLng.Data(40048);}}
    // 구글 플레이 로그인 요청 중
    
    public static string SYNCHRONIZE_TIME { get { return DicLng.Data(40049);}}
    // 시간 동기화 요청 중
    public static string SYNCHRONIZE_TIME_FAIL_AGAIN { get { return DicLng.Data(40050);}}
    // 시간 동기화 실패, 다시 시도
    public static string GOOGLE_PLAY_ALREADY_TRY_LOGIN { get { return DicLng.Data(40051);}}
    // 이미 구글 플레이 로그인을 시도 중입니다.
    public static string GOOGLE_PLAY_LOGIN_FAIL_CODE { get { return DicLng.Data(40052);}}
    // {0} 코드로 구글 플레이 로그인에 실패했습니다.
    public static string GOOGLE_PLAY_LOGIN_FAIL { get { return DicLng.Data(40053);}}
    // 구글 플레이 로그인에 실패했습니다.
    public static string TRY_GOOGLE_PLAY_LOGIN_AGAIN { get { return DicLng.Data(40054);}}
    // 구글 플레이 로그인에 다시 시도해보시겠습니까?
    public static string READY_DOWNLOAD_SAVEDATA { get { return DicLng.Data(40055);}}
    // 저장 데이터 불러오는 중
    
    public static string GOOGLE_PLAY_ALREADY_TRY_LOAD_CLOUD_DATA { get { return DicLng.Data(40056);}}
    // 이미 구글 플레이 클라우드 세이브 불러오기가 시도 중입니다.
    public static string GOOGLE_PLAY_LOAD_CLOUD_DATA_AGAIN { get { return DicLng.Data(40057);}}
    // 클라우드에 저장된 데이터 불러오기를 다시 시도해보시겠습니까?
    public static string GOOGLE_PLAY_ALREADY_TRY_SAVE { get { return DicLng.Data(40058);}}
    // 이미 클라우드 저장 요청 작업이 진행 중입니다.
    public static string GOOGLE_PLAY_LOAD_FAIL { get { return DicLng.Data(40059);}}
    // 구글 플레이 클라우드 데이터 불러오기에 실패하였습니다.
    public static string GOOGLE_PLAY_SAVE_FAIL { get { return DicLng.Data(40060);}}
    // 구글 플레이 클라우드 데이터 저장에 실패하였습니다.
    public static string GOOGLE_PLAY_LOAD_FAIL_X { get { return DicLng.Data(40061);}}
    // 구글 클라우드 데이터 불러오기 실패. {0}
    public static string GOOGLE_PLAY_SAVE_FAIL_X { get { return DicLng.Data(40062);}}
    // 구글 클라우드 데이터 저장 실패. {0}
    public static string GOOGLE_PLAY_META_X { get { return DicLng.Data(40063);}}
    // 구글 메타 데이터 정보 : {0}
    /////////////////////
     
    public static string ASK_QUIT_APPLICATION_SAVE { get { return DicLng.Data(40064);}}
    // "구글 플레이 클라우드에 저장 후 게임을 종료 새습니다."
    public static string SAVING_QUIT { get { return DicLng.Data(40065);}}
    /// <summary>
    /// This key and the one above it have no sample text beside them. Their wording is set only by
    /// the DicLng data for 40065 and 40066.
    /// </summary>
    public static string SAVING { get { return DicLng.Data(40066);}}
    
    /// <summary>
    /// The keys from here onward take the sample comment on the line below each property. The
    /// comments beside FIGHT, START and OUT are the only ones placed on the same line.
    /// </summary>
    public static string ACHIEVEMENT_ALREADY_FINISH { get { return DicLng.Data(40067);}}
    // 보상받기
    public static string ACHIEVEMENT_LACK_OF_CONDITIONS { get { return DicLng.Data(40068);}}
    // 조건충족이 안됨
    public static string ACHIEVEMENT_NO_REWARD { get { return DicLng.Data(40069);}}
    // 재료에 따라 달라집니다
    public static string GAIN_REWARD_X_X { get { return DicLng.Data(40070);}}
    // "{0}개의 {1}에 대한 보상을 획득하였습니다"
    public static string ASK_METEOR_USING { get { return DicLng.Data(40071);}}
    // "{0} 스테이지에서는 운석 획득량이 100% 입니다."
    public static string CURRENT_STAGE { get { return DicLng.Data(40072);}}
    // "현재 스테이지" 확장 될 수 있으니 위쪽에 그룹핑 해서 보관.
    

    
    
    // 페버 정보창 관련
    public static string FEVER_SKILL_DESC_MISSILE_X2 { get { return DicLng.Data(40073);}}
    // "1초 동안 미사일 발사 개수가 2개로 적용됩니다."
    public static string FEVER_SKILL_DESC_MISSILE_X3 { get { return DicLng.Data(40074);}}
    // "1초 동안 미사일 발사 개수가 3개로 적용됩니다."
    public static string FEVER_SKILL_DESC_AUTO_SPIN { get { return DicLng.Data(40075);}}
    // "지정한 시간 만큼 자동 스핀을 실행합니다."
    public static string FEVER_SKILL_DESC_REDUCE_COOLDOWN { get { return DicLng.Data(40076);}}
    // "5초 동안 모든 스킬의 쿨다운이 절반이 됩니다."
    public static string FEVER_SKILL_DESC_DROP_JEWEL { get { return DicLng.Data(40077);}}
    // "45초 동안 몬스터들이 사망시 20% 확률로 보석(레벨당 +10개) 이 추가 드랍됩니다."
    public static string FEVER_SKILL_DESC_DROP_STAR { get { return DicLng.Data(40078);}}
    // "45초 동안 몬스터들이 사망시 20% 확률로 별(레벨당 +10개) 이 추가 드랍됩니다."
    
    public static string FEVER_LEVEL_MAX { get { return DicLng.Data(40079);}}
    // "최대치 입니다."
    public static string FEVER_LEVEL_NEXT_OPEN_CONDITION { get { return DicLng.Data(40080);}}
    // "다음 레벨로 개방하려면 {0}단계 스테이지를 진행해야 합니다."
    public static string FEVER_EFFECT { get { return DicLng.Data(40081);}}
    // "FEVER 효과"
    public static string FEVER_TITLE_FEVER_INFO { get { return DicLng.Data(40082);}}
    // "FEVER 정보"
    public static string FEVER_TITLE_SEE_FEVER_EFFECT { get { return DicLng.Data(40083);}}
    // "효과 FEVER 보기"
    public static string FEVER_OPEN_NOW_BY_JEWEL { get { return DicLng.Data(40084);}}
    // "보석으로 지금 바로 개방"
    public static string FEVER_ASK_OPEN_BY_JEWEL { get { return DicLng.Data(40085);}}
    // "{0}JEWEL.를 소비하고 FEVER:{1}를 획득하겠습니까?"
    public static string FEVER_ERROR_ALREADY_MAX { get { return DicLng.Data(40086);}}
    // "이미 레벨이 최대치 입니다."
    

    // 로그아웃, 초기화하기
    public static string LOGOUT_ASK_REALLY { get { return DicLng.Data(40087);}}
    // "로그아웃 하겠습니까?"
    public static string RESET_ASK_REALLY { get { return DicLng.Data(40088);}}
    // "전체 초기화 하겠습니까?<br><size=24>복원이 불가능합니다</size>"
    public static string RESTART_AFTER_SAVE { get { return DicLng.Data(40089);}}
    // "클라우드에 저장 후 재시작 합니다."
    
    public static string LANGUAGE_CHANGED { get { return DicLng.Data(40090);}}
    
    /// <summary>
    /// These three short words share one line each with their sample text. They are read as
    /// separate keys, 40091 to 40093, not as one joined phrase.
    /// </summary>
    public static string FIGHT { get { return DicLng.Data(40091);}} // "전투"
    public static string START { get { return DicLng.Data(40092);}} // "시작"
    public static string OUT { get { return DicLng.Data(40093);}} // "떠남"
    
    // 페버
    public static string FEVER_ACTIVE_DESC { get { return DicLng.Data(40094);}}
    // "Fever를 개방해 적용할 수 있습니다."
    public static string FEVER_BTN_SEE_FEVER { get { return DicLng.Data(40095);}}
    // "FEVER 효과 보기"
    public static string FEVER_EFFECT_RANGE_DESC { get { return DicLng.Data(40096);}}
    // "FEVER 효과 범위"
    
    // 수동 이벤트
    public static string BACK { get { return DicLng.Data(40097);}}
    // "뒤로 가기"

    // 수동 인바운드
    public static string EXCHANGE_ASK_X_X { get { return DicLng.Data(40098);}}
    // "{0}을(를) 소모하고 {1}을(를) 획득하시겠습니까?"
    public static string EXCHANGE_SUCCESS_X { get { return DicLng.Data(40099);}}
    // "{0} 획득"

    // 방치형 보너스(숙제)
    public static string HOMEWORK_REWARD_DESC_X { get { return DicLng.Data(40100);}}
    // "마지막 숙제보상 {0}%"
    public static string HOMEWORK_HOW_TO_GAIN_DOUBLE { get { return DicLng.Data(40101);}}
    // "숙제보상 2배 얻는 방법"
    public static string HOMEWORK_JUST_GAIN { get { return DicLng.Data(40102);}}
    // "그냥 획득"
    public static string HOMEWORK_GAIN_DOUBLE_BY_ADS { get { return DicLng.Data(40103);}}
    // "광고보고 2배 획득"

    public static string FEVER_INFO_COOLTIME_REDUCE { get { return DicLng.Data(40116);}}
    // "FEVER 발동 쿨타임 감소"

    public static string ASK_SEE_ADS_FOR_AUTOSPIN { get { return DicLng.Data(40119);}}
    // "광고를 보면 {0}초간 무료로 오토스핀 할 수 있습니다."
    
    public static string NOT_READY_SKILL { get { return DicLng.Data(40120);}}
    // "아직 준비되지 않았습니다."
    public static string GOOGLE_PLAY_LOGIN_FAIL_GUIDE { get { return DicLng.Data(40121);}}
    // "접속이 원할하지 않는다면 이른 시간 네트워크 연결을 시도하시고 앱을 재시작 해보세요. "+
    // "그래도 문제가 해결되지 않는다면 새로운 다운로드 링크 접속을 통해 업데이트 후 진행바랍니다."

    public static string VERSION_CEHCKING_URL_CONNECT_FAIL { get { return DicLng.Data(40123);}}
    // "버전체크 URL 연결에 실패하였습니다. 네트워크 연결 상태를 확인해주세요."
    public static string NEW_VERSION_ABLE { get { return DicLng.Data(40124);}}
    // "새로운 버전이 나왔습니다. 업데이트 하겠습니까?"
    public static string READY_VERSION_CHECKING { get { return DicLng.Data(40125);}}
    // "버전 체크 준비 중"
    
    
    public static string STAR_REWARD_GOLD_X { get { return DicLng.Data(40326);}}
    // "골드 {0}개 보상 획득"
    public static string STAR_REWARD_JEWL_X { get { return DicLng.Data(40327);}}
    // "보석 {0}개 보상 획득"
    public static string STAR_REWARD_STAR_X { get { return DicLng.Data(40328);}}
    // "별 {0}개 보상 획득"
    public static string STAR_REWARD_SKILL { get { return DicLng.Data(40329);}}
    // "스킬 보상 획득"
    

    // [BM1] 설명문
    ///////////////////// 페버 1의 이펙트(FEVER)를 사용해보세요.
    /// 개방 대기 (2페이지)
    public static string TUTORIAL_ULTRAFEVER_ACTIVE { get { return DicLng.Data(40330);}}
    // "페버 레벨 1의 [FEVER]효과를 발동하여 사용해보세요!"

    /// [보너스 1]
    // "튜토리얼 완료시 활성화"
    public static string UNLOCK_AFTER_TUTORIAL_COMPLETE { get { return DicLng.Data(40331);}}
    // 해금 조건의 설명

    // [블래스터] 개방
    /// [BM3] - 개방하기
    /// 남은 시간으로 파괴포 사용 개방 (3페이지)
    public static string BLASTER_OPEN_DESC { get { return DicLng.Data(40332);}}
    // "약 {0}초 동안 파괴포를 사용할 수 있게 됩니다."
    public static string COMPLETE_RESETCOOLDOWN { get { return DicLng.Data(40333);}}
    // " 스킬 초기화 완료"


    // [TradeOff] 레벨업 시점 영향도 텍스트 설명
    public static string LEVELUP_NOW_DESC_FIGHTER { get { return DicLng.Data(40334);}}
    // "미션 조각 1개를 추가로 얻을 수 있습니다. 함재기 공격력 2배."
    
    public static string LEVELUP_NOW_DESC_TROOPER { get { return DicLng.Data(40335);}}
    // "미션 조각 1개를 추가로 얻을 수 있습니다. 용병 공격력 2배."
    
    public static string LEVELUP_NOW_DESC_RPM { get { return DicLng.Data(40336);}}
    // "미션 조각 1개를 추가로 얻을 수 있습니다. 자동 RPM 1.5배"

    public static string CURRENT_LEVEL { get { return DicLng.Data(40337);}}
    // "현재 레벨"
    public static string NEXT_LEVEL { get { return DicLng.Data(40338);}}
    // "다음 레벨"



    
    // 상점 판매 리스트 갱신 강화
    // [ST1] 특별 상점 
    /// 팝업 관련 키
    public static string SPECIAL_ITEM_DESC_BUYCOUNT { get { return DicLng.Data(40364);}}
    // "상품 당 최대 구매 횟수 - {0}회"
    public static string SPECIAL_ITEM_BUY_CAUTION { get { return DicLng.Data(40365);}}
    // "악용 방지를 위해 한번 구매시 해당 상품을 {0}회까지 구입할 수 있습니다."
    public static string GOODS_CHANGE_REMAIN_TIME { get { return DicLng.Data(40366);}}
    // "상품의 종류가 바뀌려면 {0} 남아 있습니다."
    // 버튼 <패이지 이름 눌렀을때 용어
    public static string SPECIAL_SHOP { get { return DicLng.Data(40367);}}
    // "특별 상점"
    
    // 등록폼
    public static string REALLY_BUY_THAT { get { return DicLng.Data(40389);}}
    // "진짜로 구매하겠습니까?"
    public static string COST_X_X { get { return DicLng.Data(40390);}}
    // "비용: {0} {1}"
    public static string NOT_GOODS_IN_LIST { get { return DicLng.Data(40391);}}
    // "스킬을 고르는 중입니다."
    public static string SPECIAL_SHOP_BUYCOUNT_ZERO { get { return DicLng.Data(40392);}}
    // "최대 구매 횟수입니다."
    public static string SUCCESS_BUY_X { get { return DicLng.Data(40393);}}
    // "{0} 구매 성공했습니다."

    // [ST3][skill] 스킬 초기화 관련 주의점
    public static string RESETCOOLDOWN_SKILL_X { get { return DicLng.Data(40394);}}
    // "{0} 스킬의 CD이 초기화됩니다."
    public static string ALREADY_CAN_ABLETO_USE_SKILL { get { return DicLng.Data(40395);}}
    // "이미 구매할 수 있는 스킬이 해당 상품에 리스트되어 있습니다."
    

    // 함재기에 대한 업그레이드
    /// shipdetail.change 화살표 포함된 텍스트 키
    public static string UNDER_CONSTRCTION_FLY { get { return DicLng.Data(40396);}}
    // "함재기의 개선을 위해 개조중!"
    public static string SHIP_UPGRADE_FIGHTER_ATK { get { return DicLng.Data(40397);}}
    // "함재기의 공격력 {0}% 상승합니다."
    public static string SHIP_UPGRADE_FIGHTER_RPM { get { return DicLng.Data(40398);}}
    // "함재기의 RPM {0}% 상승합니다."

    /// shipdetail.change 화살표 포함된 텍스트 키(2)
    public static string SHIP_UPGRADE_TROOPER_ATK { get { return DicLng.Data(40399);}}
    // "용병의 공격력 {0}% 상승합니다."
    public static string SHIP_UPGRADE_TROOPER_ATKSPD { get { return DicLng.Data(40400);}}
    // "용병의 공격속도 {0}% 상승합니다."
    
    /////////////// currency 관련 처리된 화폐 키값들
    public static string Error_LackPiece { get { return DicLng.Data(40401);}}
    // "파치|슬|이(가) 부족합니다. 몬스터를 처치해서 파치|슬, 을(를) 획득해주세요."
    public static string GET_PIECE_X { get { return DicLng.Data(40402);}} 
    // "파치|슬 {0}개를 획득하였습니다."

    /////////////// 스피너 업그레이드 관련 처리문
    /// 스피너 페버 게이지 업그레이드
    public static string SPINNER_UPGRADE_FEVER_GAUGE { get { return DicLng.Data(40403);}} 
    // "FEVER 게이지가 충전량 {0}, 충전 속도 {1}배로 상승합니다."
    /// 스피너 파쇄기 게이지 업그레이드
    public static string SPINNER_UPGRADE_BLAST_GAUGE { get { return DicLng.Data(40404);}} 
    // "파괴의 망치 게이지가, {0}, 충전 속도 {1}배로 상승합니다."

    
    /////////////// 가챠 관련 처리문
    public static string ASK_GACHA_PLAY { get { return DicLng.Data(40405);}} 
    // "파치|슬을 {0}개 소모하고 무작위 우주선을 획득하겠습니까?"

    public static string UNLOCK	{ get { return DicLng.Data(40418);}} 
    // "해금"

        // 쿠폰관련
        // 입력창 - 로그인창
    public static string NEED_COUPON	{ get { return DicLng.Data(40419);}} 
    // "서버연동중입니다."
    public static string USING_COUPON	{ get { return DicLng.Data(40420);}} 
    // "쿠폰 사용중입니다."
    public static string NET_FAIL	{ get { return DicLng.Data(40421);}} 
    // "WEB연결에 실패하였습니다."
    public static string EMPTY_KEY	{ get { return DicLng.Data(40422);}} 
    // "APIKey를 입력해 주세요."
    public static string EMPTY_COUPON	{ get { return DicLng.Data(40423);}} 
    // "쿠폰번호를 입력해 주세요."
    public static string EMPTY_ID	{ get { return DicLng.Data(40424);}} 
    // "계정정보를 로드할 수 없습니다."


    // 쿠폰검증 결과
    public static string NO_API_KEY	{ get { return DicLng.Data(40425);}} 
    // "올바로지 않는 API Key"
    public static string NO_COUPON	{ get { return DicLng.Data(40426);}} 
    // "쿠폰이 존재하지 않습니다."
    public static string NOT_PERIOD_OF_USE	{ get { return DicLng.Data(40427);}} 
    // "쿠폰 사용기간이 지났습니다."
    public static string DISABLED_COUPON	{ get { return DicLng.Data(40428);}} 
    // "정지된 쿠폰입니다."
    public static string ALREADY_USED_COUPON	{ get { return DicLng.Data(40429);}} 
    // "이미 사용된 쿠폰입니다."
    public static string ALREADY_USED_SAME_COUPON	{ get { return DicLng.Data(40430);}} 
    // "이미 등록된 쿠폰입니다\n({0}월 {1}일 {2}시 {3}분 {4}초에 사용됨)"

    
    // 쿠폰 결과
    public static string STAR_X	{ get { return DicLng.Data(40431);}} 
    // "별 {0}개"
    public static string GEM_X	{ get { return DicLng.Data(40432);}} 
    // "보석 {0}개"
    public static string PIECE_X	{ get { return DicLng.Data(40433);}} 
    // "파치슬 {0}개"
    public static string GOLD_X	{ get { return DicLng.Data(40434);}} 
    // "골드 {0}개"
    public static string GAIN	{ get { return DicLng.Data(40435);}} 
    // "획득!"

    
    // 쿠폰관련 login 부분
    public static string INPUT_COUPON	{ get { return DicLng.Data(40436);}} 
    // "쿠폰 입력"
    public static string INPUT_COUPON_NUMBER	{ get { return DicLng.Data(40437);}} 
    // "쿠폰 번호 입력"


    // 평가 팝업 메시지
    public static string ASK_RATING_PLEASE { get { return DicLng.Data(40438);}} 
    // "평가에 참여하시겠습니까?"

    // 랭킹관련
    public static string LOW_RANKER_X { get { return DicLng.Data(40439);}} 
    // "{0}"
    public static string UPPER_RANKER_X { get { return DicLng.Data(40440);}} 
    // "{0}"
    public static string RANK_KEEP_DESC { get { return DicLng.Data(40441);}} 
    // "30위 보다 아래의 유저는 방문중의 랭킹에만 업데이트 됩니다. 정보는 1시간마다 갱신됩니다."
    public static string RANKING_INFOMATION_INCOREECT { get { return DicLng.Data(40442);}} 
    // "아직 정보가 준비 되지 않았습니다."


    // 로그인
    public static string LOGIN_PROCESS { get { return DicLng.Data(40443);}} 
    // "로그인 처리 중입니다."
    public static string LOGIN_SELECT { get { return DicLng.Data(40444);}} 
    // "로그인 방법을 선택해 주세요."


    ///////////// 플래그 7개 관련 warning문들
    // 게스트 로그인 플래그
    public static string GUEST_MODE_WARNING { get { return DicLng.Data(40445);}} 
    // "<color=red>*주의!</color>\n게스트 모드로 게스트 데이터를 사용시, 기존 데이터는 더 이상 사용할 수 없습니다."
    
    // 구글 계정 로그인 플래그
    public static string GUEST_CLOUD_CONFLICTS_DESC { get { return DicLng.Data(40446);}} 
    // "<color=#2bc100> * 주의!</color> \n클라우드에 저장되어 있던 구글 계정 데이터와 \n게스트 모드로 구글 연동 전에 사용하신 데이터가 충돌되므로 게임을 재시작합니다."
    public static string GUEST_DATA_X_X { get { return DicLng.Data(40447);}} 
    // "[게스트 모드의 마지막 저장 상태]\n실행 시간 : {0} \n점수 : {1}"
    public static string CLOUD_DATA_X_X { get { return DicLng.Data(40448);}} 
    // "[클라우드 계정 마지막 저장 상태]\n실행 시간 : {0} \n점수 : {1}"
    public static string GUEST_LOGIN { get { return DicLng.Data(40449);}} 
    // "1. 게스트로 로그인"
    public static string GOOGLE_PLAY_LOGIN { get { return DicLng.Data(40450);}} 
    // "2. 구글 플레이로 로그인"
    public static string GAMECENTER_LOING { get { return DicLng.Data(40451);}} 
    // "2. 게임센터로 로그인"


    public static string LEADERBOARD_NOT_ACTIVE_IN_GUEST_AOS { get { return DicLng.Data(40452);}} 
    // "구글 계정에 연결하여 주십시오. \n구글 로그인 창에 연결을 하지 않으면 리더보드 기능을 사용하실 수 없습니다. 리더보드를 사용하려면 게스트 로그인을 취소 후 재시작하여 구글 플레이로 로그인을 해주십시오."
    public static string LEADERBOARD_NOT_ACTIVE_IN_GUEST_IOS { get { return DicLng.Data(40453);}} 
    // "게임센터 계정에 연결하여 주십시오. \n게임센터 로그인 창에 연결을 하지 않으면 리더보드 기능을 사용하실 수 없습니다. \n리더보드 기능을 사용하려면 게스트 로그인을 취소 후 재시작하여 게임센터로 로그인을 해주십시오"

    public static string CASH_ { get { return DicLng.Data(40458);}}
    // "캐쉬"

    public static string BUY_ALLOW_SUCCESS { get { return DicLng.Data(40459);}}
    //  "인앱 구매 승인 완료"

    public static string STAR_PIECE { get { return DicLng.Data(40460);}}

    // 업적
    public static string AUTO_SPINNER { get { return DicLng.Data(40461);}}
    /// <summary>
    /// These achievement names have no sample text beside them. Their wording comes only from
    /// DicLng entries 40462 and 40463.
    /// </summary>
    public static string BROKEN_PINGPONG { get { return DicLng.Data(40462);}}
    public static string TIMEMAHCINE { get { return DicLng.Data(40463);}}

    // iCloud가 꺼져 있을 때
    public static string TURN_ON_ICLOUD_DRIVE { get { return DicLng.Data(40464);}}
    // "휴대폰 설정 -> Apple ID -> iCloud Drive를 켜주십시오."
    
    public static string READY_GAMECENTER_LOGIN { get { return DicLng.Data(40465);}}
    // "게임센터 로그인 준비"
    
    public static string RESTART_AFTER_ICLOUD_DRIVE_ON { get { return DicLng.Data(40466);}}
    // "휴대폰 설정 -> Apple ID -> iCloud Drive를 킨 후, \n게임을 재시작하십시오."

    public static string BAD_RANK_DATA { get { return DicLng.Data(40467);}}
    // "순위가 등록되어 있지 않습니다. 인터넛 및 iCloud Drive 상태를 확인해주십시오."
}
