/*
 * Holds the current enemy, of which there is a single live one at a time through the static ins.
 * Init reads saved stage indices and builds the first body through ChangeMonster, which picks a
 * weighted random type and subtype, instantiates its prefab, wires animation and colour components
 * and sets HP from stage data. Damaged applies critical hits, trooper parrying and HP loss, and
 * raises onDead at zero. StartChangeMonster then runs a coroutine that fades and destroys the old
 * body, builds the next one, raises onChanged and scales it in. The dead and isChanging flags
 * block hits while this happens.
 */
using DG.Tweening;
using PSpine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Common.Spine;
using Spine.Unity;

public class Monster : MonoBehaviour {

	/*	----------------------------------------------------------------
	 *	instance.
	 *	----------------------------------------------------------------
	 */
	public static Monster ins { get; private set; }
	/// <summary>
	/// ins is reassigned by whichever Monster awakes last and cleared on destroy, so callers must
	/// not cache it across scene changes.
	/// </summary>
	private void Awake() { ins = this; }
	private void OnDestroy() { ins = null; }

	/*	----------------------------------------------------------------
	 *	Events.
	 *	----------------------------------------------------------------
	 */
	public Action onDead;
	public Action onChanged;

	/*	----------------------------------------------------------------
	 *	references.
	 *	----------------------------------------------------------------
	 */
	Vector3 mHitPos;
	public Vector3 HitPosUi;
	public ShakeBody shakeBody;
	public PSpinePlayer spinePlayer;
	public TrooperDefender trooperDefender;
	public bool allowedFightPingpong = false;
	public bool nextMonsterIsPingpong = false;
	public bool isBossEndingEvent = false;
	public bool invincibility = false;
	public MeshRenderer mrdrBody;
	string mMonsterPrefabName = string.Empty;
	string mMonsterPrefabPath = string.Empty;
	public string name = string.Empty;
	public int currentMonsterIndexPre = 1;
	/// <summary>
	/// Backing field for currentMonsterIndex; its setter also shifts the old value into
	/// currentMonsterIndexPre.
	/// </summary>
	int pCurrentMonsterIndex = 1;
	public int monsterIndexForBossFail = 1;
	GameObject mMonsterHolder;
	public AudioClip clipDeath;
	/// <summary>
	/// Set when HP reaches zero and cleared only at the end of ChangeMonsterBody, so the dead body
	/// ignores further hits during the change.
	/// </summary>
	bool mDead = false;
	public Color mMonsterColor = Color.white;
	/// <summary>
	/// Alpha is stored apart from the colour so the death fade and the blaster red flash can both
	/// run; UpdateBodyColor merges the two.
	/// </summary>
	public float mMonsterColorAlpha = 1.0f;

	/*	----------------------------------------------------------------
	 *	monster info.
	 *	----------------------------------------------------------------
	 */
	BigInt pMaxHp;
	/// <summary>
	/// Double mirrors of the BigInt HP values, kept in sync by the maxHp and hp setters, used only
	/// to compute the gauge ratio.
	/// </summary>
	double fMaxHp;
	BigInt pHp;
	double fHp;
	public bool bossFail = false;

	/// <summary>
	/// 일반적으로 게임을 진행하는 경우의 몬스터 인덱스
	/// 보스가 실패한 경우 이 몬스터 인덱스는 바뀌지 않는다
	/// </summary>
	public int mMonsterIndexForNomal = 1;

	public Vector3 GetHitPos() {
		return mHitPos;
	}

	/*	----------------------------------------------------------------
	 *	ProcessCritical.
	 *	----------------------------------------------------------------
	 */
	DamagedType ProcessCritical(ref DamageInfo dmgInfo) {
		if (dmgInfo.canCritical) {
			int chance = GameSetting.CriticalBaseChance;
			if(Homming.ins.isActive) { chance += Homming.ins.skillChance; }
			if (PUtil.IsChance100(chance)) {
				int percent = GameSetting.CriticalBaseEffect;
				if(TrooperPassive.ins.criticalAtkUpPersent > 0) { percent += (int) TrooperPassive.ins.criticalAtkUpPersent; }
				// Multiplication comes before division, so small damage values keep the bonus
				// instead of losing it to integer division first.
				dmgInfo.dmg = dmgInfo.dmg + dmgInfo.dmg * percent / 100;
				dmgInfo.changedCriticalDamage = true;
				return DamagedType.CriticalHit;
			}
		}
		return DamagedType.NormalHit;
	}

	/*	----------------------------------------------------------------
	 *	can hit monster.
	 *	----------------------------------------------------------------
	 */
	public bool canHit {
		get {
			if (mDead) { return false; }
			if (isChanging) { return false; }
			if (invincibility) { return false; }
			return true;
		}
	}

	/*	----------------------------------------------------------------
	 *	Damaged.
	 *	----------------------------------------------------------------
	 */
	public DamagedType Damaged(ref DamageInfo dmgInfo) {
		// A monster that cannot be hit returns NormalHit and takes no damage.
		if (!canHit) { return DamagedType.NormalHit; }

		if(dmgInfo.owner == Who.Blaster) {
			AnimBlasterDamage();
		}

		if (dmgInfo.owner == Who.Trooper) {
			// A parry returns before the critical roll and the HP change, so that hit deals no
			// damage; an active BreakPingPongStick prevents the parry.
			if (canDefenceTrooperAttack && !BreakPingPongStick.ins.isActive) {
				PSoundManager.ins.PlayEffect_Mix(trooperDefender.clipDefense);
				this.trooperDefender.PlayAnimDefense(Const.MONSTER_ANIM_IDLE);
				return DamagedType.Defence;
			}
		}

		DamagedType damagedType = ProcessCritical(ref dmgInfo);
		hp -= dmgInfo.dmg;
		// HP is clamped at zero so the gauge and the ratio never go negative.
		if (hp <= 0) {
			hp = 0;
		}
		hpPersent = (float)(fHp / fMaxHp);
		UiMonsterGauge.ins.Gauge(hp.ToGameDisplay(), hpPersent);
		if (hp <= 0) {
			mDead = true;
			// mDead is set before onDead is raised, so any hit that arrives from the handler is
			// already refused by canHit.
			PUtil.Toss(onDead);
		} else {
			// The hit animation and shake only play on hits that do not kill, and only when the
			// damage allows a hit animation.
			if (dmgInfo.canHitAnim) {
				spinePlayer.PlayLoop(Const.MONSTER_ANIM_HIT, Const.MONSTER_ANIM_IDLE);
				shakeBody.PlayShake();
			}
		}
		return damagedType;
	}

	/*	----------------------------------------------------------------
	 *	can Defence.
	 *	----------------------------------------------------------------
	 */
	/// <summary>
	/// 병정몬스터의 경우 병정의 패링기능이 존재한다
	/// </summary>
	public bool canDefenceTrooperAttack { get; private set; }

	/*	----------------------------------------------------------------
	 *	InitTrooperDefender.
	 *	----------------------------------------------------------------
	 */
	void InitTrooperDefender() {
		// canDefenceTrooperAttack is recomputed for every new body, depending on whether that
		// prefab contains a TrooperDefender.
		trooperDefender = mMonsterHolder.GetComponentInChildren<TrooperDefender>();
		if(trooperDefender != null) {
			this.canDefenceTrooperAttack = true;
		} else {
			this.canDefenceTrooperAttack = false;
		}
		if (trooperDefender != null) {
			trooperDefender.PlayRaiseSound();
		}
	}

	/*	----------------------------------------------------------------
	 *	몬스터가 바뀌는 시점인가?
	 *	----------------------------------------------------------------
	 */
	public bool isChanging { get; private set; }

	/*	----------------------------------------------------------------
	 *	destroy monster.
	 *	----------------------------------------------------------------
	 */
	public IEnumerator DestroyCurrentMonsterRoutine() {
		// Setting isChanging makes canHit false while the old body dies.
		isChanging = true;
		GameObject oldMonster = mMonsterHolder;

		// The death effects and fade run only when a body exists; the Destroy below is reached
		// either way.
		if (mMonsterHolder != null) {
			spinePlayer.PlayStop(Const.MONSTER_ANIM_HIT, 0.2f);
			PSoundManager.ins.PlayOneShot(clipDeath);
			DeathPtc.ins.Play(mHitPos);

			// Waits for the 0.5 second alpha fade to finish before the body is destroyed.
			yield return ChangeRendererAlpha();
		}

		Destroy(oldMonster);
	}

	/*	----------------------------------------------------------------
	 *	change monster body.
	 *	----------------------------------------------------------------
	 */
	IEnumerator ChangeMonsterBody() {
		isChanging = true;

		yield return DestroyCurrentMonsterRoutine();

		// The new body is built at currentMonsterIndex, which callers set before starting the
		// change.
		ChangeMonster(currentMonsterIndex);
		PUtil.Toss(onChanged);

		// The body starts at zero scale and grows to full size over 0.3 seconds with an overshoot;
		// the wait below matches that length before hits are allowed again.
		mMonsterHolder.transform.localScale = Vector3.zero;
		mMonsterHolder.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);

		yield return new WaitForSeconds(0.3f);
		isChanging = false;
		mDead = false;
	}

	/*	----------------------------------------------------------------
	 *	change object renderer alpha.
	 *	----------------------------------------------------------------
	 */
	IEnumerator ChangeRendererAlpha () {
		float time = 0;
		while (true) {
			// Alpha falls linearly with elapsed time: at 0.25 seconds it is 0.5. The final frame
			// can take it slightly below zero before the loop breaks. ChangeMonster restores it to
			// 1 through InitBodyColor.
			time += Time.deltaTime;
			mMonsterColorAlpha = 1.0f - (time / 0.5f);
			UpdateBodyColor();
			if (time >= 0.5f) { break; }
			yield return null;
		}
	}

	public BigInt maxHp {
		get { return pMaxHp; }
		set {
			pMaxHp = value;
			// The double copy is made by parsing the BigInt's text, so huge values become
			// approximate doubles; the copy is used only for the gauge ratio.
			fMaxHp = double.Parse(pMaxHp.ToString());
		}
	}

	BigInt hp {
		get { return pHp; }
		set {
			pHp = value;
			fHp = double.Parse(pHp.ToString());
		}
	}

	public float hpPersent { get; private set; }

	/*	----------------------------------------------------------------
	 *	set monster info.
	 *	----------------------------------------------------------------
	 */
	void SetInfo(int stage) {
		var info = DicEnemy.Data(stage);
		name = MonsterName();
		hpPersent = 1.0f;

		BigInt hp = info.hp;
		if(TrooperPassive.ins.monsterHpDownPersent > 0) {
			int down = (int)(TrooperPassive.ins.monsterHpDownPersent * 100.0f);
			hp -= hp * down / 10000;
		}

		// Depends on mMonsterPrefabName, so CalMonsterPrefabName must have run before SetInfo.
		if (IsPingpongMonster(mMonsterPrefabName)) {
			maxHp = PUtil.BigIntMulti(hp, GameSetting.PING_PONG_HP_REDUCE);
			this.hp = maxHp;
		} else {
			maxHp = hp;
			this.hp = maxHp;
		}
	}

	public bool IsPingpongMonster() {
		return IsPingpongMonster(mMonsterPrefabName);
	}

	bool IsPingpongMonster(string name) {
		// Only the type part before the underscore is compared; for example, 12_01 has the type
		// 12.
		string[] names = name.Split('_');
		return names[0].Equals(PING_PONG_MONSTER);
	}

	// 가장 최근 스테이지
	public int lastestIndex { get; private set; }
	const string PING_PONG_MONSTER = "12";

	/// <summary>
	/// 최초 몬스터가 맵에 로딩 될때와 몬스터가 바뀌기 직전인 currentMonsterIndex는 같다.
	/// 단, 몬스터가 교체되는 시점에는  currentMonsterIndex가  서로 다를 수 있다.
	/// </summary>
	public int currentMonsterIndex {
		get { return pCurrentMonsterIndex; }
		set {
			// Each assignment moves the old value into currentMonsterIndexPre, so assigning the
			// same index twice makes both values equal.
			currentMonsterIndexPre = pCurrentMonsterIndex;
			pCurrentMonsterIndex = value;
		}
	}

	/*	----------------------------------------------------------------
	 *	몬스터 번호를 설정한다.
	 *	----------------------------------------------------------------
	 */
	public int monsterIndexForNomal {
		get { return mMonsterIndexForNomal; }
		set {
			mMonsterIndexForNomal = value;
			// lastestIndex only rises through this setter. In Init, the saved lastestIndex is
			// loaded after this setter runs, so the saved value replaces whatever it raised.
			if (lastestIndex < mMonsterIndexForNomal) { lastestIndex = mMonsterIndexForNomal; }
		}
	}

	/*	----------------------------------------------------------------
	 *	is boss.
	 *	----------------------------------------------------------------
	 */
	public bool isBoss {
		get { return GmCalc.IsBossStage(currentMonsterIndex); }
	}

	/// <summary>
	/// 다음 스테이지 몬스터 인덱스
	/// </summary>
	public int monsterIndexNext {
		get { return currentMonsterIndex + 1; }
	}

	/*	----------------------------------------------------------------
	 *	몬스터를 사망시켰을 때 받는 골드
	 *	----------------------------------------------------------------
	 */
	public BigInt monsterGold {
		get {
			if (IsPingpongMonster(mMonsterPrefabName)) {
				// The ping-pong monster's gold is the normal stage gold multiplied by a game
				// setting.
				return PUtil.BigIntMulti(GmCalc.MonsterDeadGold(currentMonsterIndex), GameSetting.PING_PONG_GOLD_MULTI);
			}
			return GmCalc.MonsterDeadGold(currentMonsterIndex);
		}
	}

	/*	----------------------------------------------------------------
	 *	Init.
	 *	----------------------------------------------------------------
	 */
	public void Init (PSaveKit saveKit) {
		// Records the resting position before any body is built.
		InitAnimBlasterDamage();

		monsterIndexForNomal = saveKit.GetInt(DataKey.MonsterIndex, 1);
		monsterIndexForBossFail = saveKit.GetInt(DataKey.MonsterIndexBossFail, 1);
		bossFail = saveKit.GetBool(DataKey.MonsterBossFail, false);
		lastestIndex = saveKit.GetInt(DataKey.MonsterLastestIndex, 1);

		// Saved indices of zero or below are raised to 1, so stage indexing starts at 1.
		if (monsterIndexForNomal <= 0) {
			monsterIndexForNomal = 1;
		}
		if(monsterIndexForBossFail <= 0) {
			monsterIndexForBossFail = 1;
		}
		
		// After a failed boss, play resumes from the separate boss-fail index, while the normal
		// index stays as it was.
		if(bossFail) {
			currentMonsterIndex = monsterIndexForBossFail;
		} else {
			currentMonsterIndex = monsterIndexForNomal;
		}
		

		ChangeMonster(currentMonsterIndex);
	}

	/*	----------------------------------------------------------------
	 *	Save.
	 *	----------------------------------------------------------------
	 */
	public void Save(PSaveKit saveKit, bool inbound) {
		// When inbound is true, every key is written back to its starting value instead of the
		// current progress.
		if (inbound) {
			saveKit.SetInt(DataKey.MonsterIndex, 1);
			saveKit.SetInt(DataKey.MonsterIndexBossFail, 1);
			saveKit.SetBool(DataKey.MonsterBossFail, false);
			saveKit.SetInt(DataKey.MonsterLastestIndex, 1);
		} else {
			saveKit.SetInt(DataKey.MonsterIndex, monsterIndexForNomal);
			saveKit.SetInt(DataKey.MonsterIndexBossFail, monsterIndexForBossFail);
			saveKit.SetBool(DataKey.MonsterBossFail, bossFail);
			saveKit.SetInt(DataKey.MonsterLastestIndex, lastestIndex);
		}
	}

	/*	----------------------------------------------------------------
	 *	start change monster.
	 *	----------------------------------------------------------------
	 */
	public void StartChangeMonster (bool preMonsterDead) {
		// Stopping all coroutines first means a change already in progress is cut short, so only
		// one ChangeMonsterBody runs at a time.
		StopAllCoroutines();
		StartCoroutine(ChangeMonsterBody());
	}

	/*	----------------------------------------------------------------
	 *	Monster Name. for View Only.
	 *	----------------------------------------------------------------
	 */
	string MonsterName () {
		var data = DicEnemyName.Data (mMonsterPrefabName);
		return DicLng.Data (data.nameB_code) +" "+  DicLng.Data (data.nameA_code);
	}

	/*	----------------------------------------------------------------
	 *	CalMonsterPrefabIndex. Directory name.
	 *	----------------------------------------------------------------
	 */
	void CalMonsterPrefabName(int index) {
		string A = null;
		string B = null;
		int count = 0;
		while(true) {

			count = PUtil.GrabIndex (new List<int>(mStageMonsterListA_pserent));
			A = mStageMonsterListA [count];
			
			if (A.Equals (PING_PONG_MONSTER)) {
				B = "01";
			} else {
				B = (PUtil.GrabIndex (mSubtypePersent) + 1).ToString ("00");
			}

			// Reads the flag from the static ins rather than this object.
			if(!ins.allowedFightPingpong && A.Equals (PING_PONG_MONSTER)) {
				continue;
			}

			if(GmCalc.IsBossStage(index) && A.Equals (PING_PONG_MONSTER)) { /// 퐁퐁이 보스로 나오는 경우의 수는 제외
				continue;
			}

			// The forced ping-pong choice applies only on non-boss stages and only after a draw
			// has passed the checks above.
			if(!GmCalc.IsBossStage(index) && nextMonsterIsPingpong) {
				A = PING_PONG_MONSTER;
				B = "01";
				break;
			}
			break;
		}
		mMonsterPrefabName = A + "_" + B;
		mMonsterPrefabPath = A + "/" + A + "_" + B;
	}

	/*	----------------------------------------------------------------
	 *	개번의 몬스터를 교체한다.
	 *	----------------------------------------------------------------
	 */
	public void ChangeMonster(int nextIndex) {
		CalMonsterPrefabName(nextIndex);

		// A fresh body is instantiated under this transform. The old body is destroyed only by
		// DestroyCurrentMonsterRoutine, which ChangeMonsterBody runs before this call.
		mMonsterHolder = PUtil.InstanceGameObject("Monster/" + mMonsterPrefabPath, transform);
		SkeletonAnimation sanim = mMonsterHolder.GetComponentInChildren<SkeletonAnimation>();
		// A prefab without a SkeletonAnimation leaves the animation references null and returns
		// before the hit position, HP, scale, gauge and colour are set.
		if (sanim == null) {
			shakeBody = null; 
			spinePlayer = null;
			return;
		}
		// Components are added to each new body, since every body comes from a new prefab
		// instance.
		shakeBody = sanim.gameObject.AddComponent<ShakeBody>();
		spinePlayer = sanim.gameObject.AddComponent<PSpinePlayer>();
		mrdrBody = spinePlayer.GetComponent<MeshRenderer>();
		// The prefab must contain a child named HitPosition; its world position is also converted
		// to UI space for effects placed on the UI.
		mHitPos = PUtil.FindByName(mMonsterHolder.transform, "HitPosition").position;
		HitPosUi = PUtil.GamePosToUiPos (mHitPos);
		InitTrooperDefender ();

		spinePlayer.PlayLoop(Const.MONSTER_ANIM_IDLE);

		// HP is set after the name and type are chosen, because SetInfo reads the prefab name.
		SetInfo(nextIndex);

		Resize();
		// The gauge is initialised after SetInfo so that it shows the full HP of the new body.
		UiMonsterGauge.ins.Init (name, hp.ToGameDisplay());
		ChangeBackgroundScrollSpeed();
		InitBodyColor();
	}

	void ChangeBackgroundScrollSpeed () {
		var scroll = PObjectHolder.Get ("BackgroundScroll").GetComponent<PScrollAB>();
		if(isBoss) {
			scroll.scrollSpeed = 3.0f;
		} else {
			scroll.scrollSpeed = 0.5f;
		}
	}

	public void UpdateLanguage () {
		name = MonsterName ();
	}
	
	/*	----------------------------------------------------------------
	 *	resize monster.
	 *	----------------------------------------------------------------
	 */
	void Resize() {
		if(isBoss) {
			// Boss stages scale this whole object, which holds the body, to 1.2; other stages
			// scale it to 0.8.
			transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		} else {
			transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
	}
	
	/*	----------------------------------------------------------------
	 *	Init AnimBlasterDamage
	 *	----------------------------------------------------------------
	 */
	Vector3 mStartPosition;

	void InitAnimBlasterDamage() {
		mStartPosition = transform.position;
	}
	
	/*	----------------------------------------------------------------
	 *	Blaster damaged.
	 *	----------------------------------------------------------------
	 */
	Sequence mSeqBlaster;
	Sequence mSeqBlasterColor;
	void AnimBlasterDamage() {
		// The sequences are built on the first blaster hit and marked not to auto-kill, so later
		// hits can restart them instead of building new ones. The body jumps to Y 3 in 0.1 seconds
		// and then settles to Y 0.75 over 0.5 seconds. The colour snaps to red and eases back to
		// white over 0.5 seconds.
		if(mSeqBlaster == null) {
			mSeqBlaster = DOTween.Sequence().SetAutoKill(false);
			mSeqBlaster.Append(
							transform.DOLocalMoveY(3.0f, 0.1f).SetEase(Ease.OutExpo)
						);
			mSeqBlaster.Append(
							transform.DOLocalMoveY(0.75f, 0.5f)
						);

			mSeqBlasterColor = DOTween.Sequence().SetAutoKill(false);
			mSeqBlasterColor.AppendCallback(SetBodyColorRed);
			mSeqBlasterColor.Append(
						DOVirtual
						.Float (0, 1.0f, 0.5f, OnBodyColorChange)
						.SetEase (Ease.Linear)
						);

		} else {
			mSeqBlaster.Restart(true);
			mSeqBlasterColor.Restart(true);
		}
	}

	void InitBodyColor() {
		// Any running red flash is stopped and rewound before the colour and alpha return to white
		// and fully opaque.
		mSeqBlasterColor.Pause();
		mSeqBlasterColor.Rewind(true);
		mMonsterColor = Color.white;
		mMonsterColorAlpha = 1.0f;
		UpdateBodyColor();
	}

	void SetBodyColorRed() {
		mMonsterColor = Color.red;
		UpdateBodyColor();
	}

	void UpdateBodyColor() {
		mMonsterColor.a = mMonsterColorAlpha;
		if(mrdrBody != null) {
			// The colour is written to the shared material, so it also affects every other
			// renderer that uses that material.
			mrdrBody.sharedMaterial.SetColor("_Color", mMonsterColor);
		}
	}

	void OnBodyColorChange(float v) {
		// v runs from 0 to 1, so the body goes from red to white; alpha is kept by
		// UpdateBodyColor.
		mMonsterColor = Color.Lerp(Color.red, Color.white, v);
		UpdateBodyColor();
	}

	/*	----------------------------------------------------------------
	 *	monster data.
	 *	----------------------------------------------------------------
	 */
	
	/*	----------------------------------------------------------------
	 * 	몬스터의 종류는 15종이고 그 파일명은 아래와 같다
	 *	----------------------------------------------------------------
	 */
	static string[] mStageMonsterListA = new string[] { "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11", "12", "13", "14", "15" };
	/*	----------------------------------------------------------------
	 *	각각 몬스터 종류가 . targetInt 로 나올 확률이다.
	 *	----------------------------------------------------------------
	 */
	static int[] mStageMonsterListA_pserent = new int[] { 2,    2,    2,    2,    2,    2,    2,    2,    2,    2,    2,    1, 2,   2, 2 };
	
	/// <summary>
	/// Ten subtype weights; the drawn index plus one gives the subtypes 01 to 10.
	/// </summary>
	static int[] mSubtypePersent = new int[]{15,14,13,12,11,9,8,7,6,5};

} /// end of class
