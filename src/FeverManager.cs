/*
 * Runs the fever gauge and the fever level. While Normal, each full spin of the ship's spin object
 * fills the 0..1 gauge by feverUp. Reaching 1 switches to Fever and starts a timer that calls
 * FinishFever after GameSetting.FEVER_TIME, resetting state and gauge. During Fever, spins instead
 * fire bonus missiles and may trigger one skill whose chances come from the level's InfoFever row.
 * A once-per-second loop drains the gauge while spin is slow. Init needs Ship.ins and Monster.ins
 * to exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FeverManager : MonoBehaviour {

	public static FeverManager ins { get; private set; }

	public int feverLevel;

	InfoFever mInfo;

	public System.Action onChangedState;
	public System.Action onChangedFeverAmount;

	public enum FeverState
	{
		Normal,
		Fever,
	}

	public FeverState feverState;					//지금의 피버상태.

	public System.Action onLevelUp;
	public float feverUp = 0.01f;

	void Awake() {
		ins = this;

		// These missiles stay inactive; each shot clones one and activates only the clone.
		resMissileX2.gameObject.SetActive(false);
		resMissileX4.gameObject.SetActive(false);
		resMissileX6.gameObject.SetActive(false);
	}

	void OnDestroy() {
		RevEvent();
		if (ins == this) {
			ins = null;
		}
	}
	
	public bool isMax {
		get { return feverLevel >= DicFever.maxIndex; }
	}

	public float costNextOpen {
		get { return mInfo.openCost; }
	}

	public string OpenProductId {
		get { return mInfo.ProductId; }
	}

	/// <summary>
	/// Loads the table row for a level into mInfo; costs, product id, skill chances and open_next
	/// all come from it.
	/// </summary>
	public void SetData(int level) {
		mInfo = DicFever.Data(level);
	}

	public void SetData() {
		SetData(feverLevel);
	}

	public void Init(PSaveKit kit) {
		Load(kit);
		feverAmount = 0;
		AddEvent();
		SetData();

		InitFeverUp();

		StartCoroutine(FeverReduceRoutine());
	}

	void Load(PSaveKit kit) {
		feverLevel = kit.GetInt(DataKey.Fever_Level, 1);
		// A stored 0 or negative level is raised to 1.
		if (feverLevel <= 0) feverLevel = 1;
	}

	public void Save(PSaveKit kit, bool inbound) {
		kit.SetInt(DataKey.Fever_Level, feverLevel);
	}

	IEnumerator FeverReduceRoutine() {
		while (true) {
			yield return new WaitForSeconds(1.0f);
			// Abs treats both spin directions alike. The drain does not check state, so the gauge
			// can fall during Fever while the state ends only by the timer.
			if (Mathf.Abs(Ship.ins.spinObject.curSpinPerSec) < GameSetting.FEVER_DECREASE_LINE) {
				PlusFeverAmount(-GameSetting.FEVER_DECREASE);
				PUtil.Toss(onChangedFeverAmount);
			}
		}
	}


	public float feverAmount{ get; private set; }

	public void UpgradeFeverByJewel(){
		feverLevel++;

		SetData();

		PUtil.Toss(onLevelUp);
	}

	void InitFeverUp() {
		CalcFeverRecovery();
	}

	public void CalcFeverRecovery() {
		feverUp = GmCalc.CalcFeverUp();
	}


	bool mActiveEvent;
	void AddEvent() {
		if (!mActiveEvent) {
			mActiveEvent = true;

			Ship.ins.spinObject.onOneSpin += OnOneSpin;
			Monster.ins.onChanged += OnStageChanged;
		}
	}

	void RevEvent() {
		if (mActiveEvent) {
			mActiveEvent = false;

			if (Ship.ins != null) {
				Ship.ins.spinObject.onOneSpin -= OnOneSpin;
			}
			if (Monster.ins != null) {
				Monster.ins.onChanged -= OnStageChanged;
			}
		}
	}

	/// <summary>
	/// Clamps to 0..1: 0.995 plus 0.01 gives 1.0, and 0.02 minus 0.05 gives 0.
	/// </summary>
	void PlusFeverAmount(float v) {
		feverAmount += v;
		if (feverAmount > 1.0f) feverAmount = 1.0f;
		else if (feverAmount < 0) feverAmount = 0;
	}

	public bool isFever {
		get { return feverState == FeverState.Fever; }
	}

	public AudioClip clipFeverStart;

	void OnOneSpin() {
		// Spins during a boss ending event neither fill the gauge nor fire anything.
		if (Monster.ins.isBossEndingEvent) {
			return;
		}
		
		if (feverState == FeverState.Normal) {
			PlusFeverAmount(feverUp);
			if (feverAmount >= 1) {
				PSoundManager.ins.PlayOneShot(clipFeverStart);
				feverState = FeverState.Fever;
				PUtil.Toss(onChangedState);

				Start_FeverRoutine();
			}
		}
		else {
			// In Fever the gauge is not filled; each spin feeds the fifth-spin missile and a skill
			// roll.
			ShootX2Missile();
			ActiveFeverSkill();
		}
		PUtil.Toss(onChangedFeverAmount);
	}
	

	public void ActiveUltraFeverByTutorial() {
		StartCoroutine(TutorialFeverRoutine());
    }

	void Start_FeverRoutine() {
		// The flag allows only one timer at a time; any stale handle is stopped before a new one
		// starts.
		if (!activeFeverRoutine) {
			activeFeverRoutine = true;
			if (coFeverRoutine != null) {
				StopCoroutine(coFeverRoutine);
			}
			coFeverRoutine = StartCoroutine(StartFeverRoutine());
		}
	}

	/// <summary>
	/// Stops the timer without calling FinishFever, so the state is left as it was.
	/// </summary>
	void Stop_FeverRoutine() {
		if (activeFeverRoutine) {
			activeFeverRoutine = false;
			if (coFeverRoutine != null) {
				StopCoroutine(coFeverRoutine);
			}
		}
	}

	/// <summary>
	/// Forces a fever at the ultra level. The running timer is stopped so a new full-length one
	/// starts, and once isFever turns false the current level's row is loaded again.
	/// </summary>
	IEnumerator TutorialFeverRoutine() {
		Stop_FeverRoutine();

		SetData(Const.FEVER_LEVEL_ULTRA);
		feverState = FeverState.Fever;
		feverAmount = 1.0f;
		PUtil.Toss(onChangedFeverAmount);
		PUtil.Toss(onChangedState);

		PSoundManager.ins.PlayOneShot(clipFeverStart);
		Start_FeverRoutine();
		
		yield return new WaitWhile(() => isFever);
		SetData();
	}

	void OnStageChanged() {
		// An open_next of -1 turns off the stage-based level up. Otherwise one stage change adds
		// at most one level: open_next 50 with lastestIndex 50 raises the level by one and loads
		// the next row.
		if (mInfo.open_next != -1 && Monster.ins.lastestIndex >= mInfo.open_next) {
			feverLevel++;
			SetData();
			
			UiFeverDesc.ins.UpdateDisplay();
			PUtil.Toss(onLevelUp);
		}
	}

	bool activeFeverRoutine;
	Coroutine coFeverRoutine;
	IEnumerator StartFeverRoutine() {
		yield return new WaitForSeconds(GameSetting.FEVER_TIME);
		FinishFever();
	}

	public void FinishFever() {
		activeFeverRoutine = false;
		feverState = FeverState.Normal;
		feverAmount = 0;
		PUtil.Toss(onChangedState);
		PUtil.Toss(onChangedFeverAmount);
	}


	public FeverMissile resMissileX2;
	public FeverMissile resMissileX4;
	public FeverMissile resMissileX6;

	/// <summary>
	/// Rolls skills in a fixed order and fires at most one per spin; a skill later in the list gets
	/// its chance only when every earlier roll fails.
	/// </summary>
	void ActiveFeverSkill() {
		if( PUtil.IsChance10000(mInfo.skill_drop_star)){
			ActiveFeverSkill_DropStar();
			return;
		}
		if (PUtil.IsChance10000(mInfo.cool_time_half)) {
			ActiveFeverSkill_CooldownHalf();
			return;
		}
		if ( PUtil.IsChance10000(mInfo.skill_drop_jewel) ) {
			ActiveFeverSkill_DropJewel();
			return;
		}
		if ( PUtil.IsChance10000(mInfo.skill_auto_spin) ) {
			ActiveFeverSkill_SpinAuto();
			return;
		}
		if ( PUtil.IsChance10000(mInfo.spin_atk_x3) ) {
			ActiveFeverSkill_SpinAtkX3();
			return;
		}
		if ( PUtil.IsChance10000(mInfo.spin_atk_x2) ) {
			ActiveFeverSkill_SpinAtkX2();
			return;
		}
	}


	/// <summary>
	/// Uses the X4 object for four times ship damage.
	/// </summary>
	void ActiveFeverSkill_SpinAtkX2() {
		GameObject go = PUtil.InstanceGameObject(resMissileX4.gameObject);
		go.SetActive(true);
		go.transform.position = Ship.ins.feverMissilePosition;
		FeverMissile missile = go.GetComponent<FeverMissile>();
		missile.Shot(Monster.ins.GetHitPos(), Ship.ins.Dmg * 4);
	}

	int shootInterval;
	/// <summary>
	/// Fires a double-damage missile on every fifth Fever spin: the count runs 1 to 4, and the
	/// fifth spin resets it to 0 and shoots. The count is not reset when fever ends, so it carries
	/// over into the next fever.
	/// </summary>
	void ShootX2Missile() {
		shootInterval++;
		if (shootInterval >= 5) {
			shootInterval = 0;
			GameObject go = PUtil.InstanceGameObject(resMissileX2.gameObject);
			go.SetActive(true);
			go.transform.position = Ship.ins.feverMissilePosition;
			FeverMissile missile = go.GetComponent<FeverMissile>();
			missile.Shot(Monster.ins.GetHitPos(), Ship.ins.Dmg * 2);
		}
	}

	void ActiveFeverSkill_SpinAtkX3() {
		GameObject go = PUtil.InstanceGameObject(resMissileX6.gameObject);
		go.SetActive(true);
		go.transform.position = Ship.ins.feverMissilePosition;
		FeverMissile missile = go.GetComponent<FeverMissile>();
		missile.Shot(Monster.ins.GetHitPos(), Ship.ins.Dmg * 6);
	}

	/// <summary>
	/// Runs only when AutoSpin is ready. The UI effect and the skill get the same duration, and the
	/// item's cooldown is started as well.
	/// </summary>
	void ActiveFeverSkill_SpinAuto() {
		if(AutoSpin.ins.isReady){
			UiEffectHolder.ins.PlayUiEffectAuto((int)GmCalc.Skill_Auto_ActiveTimeByFever(), GetFeverPosition());
			AutoSpin.ins.StartSkill((int)GmCalc.Skill_Auto_ActiveTimeByFever());
			PObjectHolder.Get("ItemJemAutoSpin").GetComponent<ItemJemAutoSpin>().StartCooldown();
		}
	}

	void ActiveFeverSkill_CooldownHalf() {
		if( SkillManager.ins.anySkillInCooldown){
			UiEffectHolder.ins.PlayUiEffectCooldown(GetFeverPosition());
			SkillManager.ins.ReduceCooldown_Half();
		}
	}

	void ActiveFeverSkill_DropJewel() {
		UiEffectHolder.ins.PlayUiEffectJewl(GameSetting.FEVER_DROP_JEWEL, GetFeverPosition());
		GameCore.ins.PlusJewel(GameSetting.FEVER_DROP_JEWEL);
	}

	void ActiveFeverSkill_DropStar() {
		UiEffectHolder.ins.PlayUiEffectStar(GameSetting.FEVER_DROP_STAR, GetFeverPosition());
		GameCore.ins.PlusStar(GameSetting.FEVER_DROP_STAR);
	}

	/// <summary>
	/// Adds a random offset within 0.5 units of the fever info location, so repeated effects do not
	/// land on one spot.
	/// </summary>
	Vector3 GetFeverPosition() {
		var v = PLocation.GetPosition(LocationEnum.FeverInfo);
		var add = UnityEngine.Random.insideUnitCircle * 0.5f;
		v.x += add.x;
		v.y += add.y;
		return v;
	}
}
