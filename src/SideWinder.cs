/*
 * Charges a blaster by energyUp for each full turn of the ship's spinner and, when the gauge
 * fills, fires one blaster hit at the monster with shoot animations and sound. Init must run
 * first: it sets the charge rate, subscribes OnOneSpin to the spinner, and hides the object while
 * no inbound event has yet been counted.
 */
using UnityEngine;
using System.Collections;

public class SideWinder : MonoBehaviour {

	public static SideWinder ins { get; private set; }
	void Awake() { ins = this; }
	void OnDestroy() { ins = null; }

	public float mEnergy;
	public bool mActiveBlaster = false;
	public AudioClip clipBlaster;
	public Animator animLeft;
	public Animator animRight;
	public bool lockByInbound = true; // 초반 인바운드 이벤트 끝날때 까지는 Blaster 사용 하지 않도록

	public float energyUp = 1;
	public float mMaxEnergy = 300;
	public int mDamageMulti = 10;

	public void Init(int inboundCount)
	{
		CalcBlasterRecovery();

		Ship.ins.spinObject.onOneSpin += OnOneSpin;

		// Any inboundCount of one or more unlocks charging; zero keeps it locked and hides the
		// object.
		if (inboundCount >= 1)
		{
			lockByInbound = false;
		}
		else
		{
			lockByInbound = true;
		}

		// UI
		if (lockByInbound) gameObject.SetActive(false);
	}

	public float energyPersent { get { return mEnergy / mMaxEnergy; } }

	void OnOneSpin()
	{
		if (lockByInbound) return;

		// 인바운드 이벤트 중에는 모아 지지 않는다.
		if (GameManager.ins.inboundEvent) return;

		// 보스 엔딩 이벤트 중에는 모아 지지 않는다.
		if (Monster.ins.isBossEndingEvent) return;

		// mActiveBlaster stays true while a shot runs, so spins add no energy until the routine
		// clears it. Example: energyUp 1 and mMaxEnergy 300 fire on the 300th counted spin, and
		// energy restarts from 0.
		if (!mActiveBlaster)
		{
			mEnergy += energyUp;

			UiBlaster.ins.UpdateNormalGauge(energyPersent);

			if (mEnergy >= mMaxEnergy)
			{
				mEnergy = 0;
				mActiveBlaster = true;

				StartCoroutine(ShootFireBlasterRoutine());
			}	
		}
	}

	public void CalcBlasterRecovery()
	{
		energyUp = GmCalc.CalcBlasterUp();	
	}

	IEnumerator ShootFireBlasterRoutine()
	{
		UiBlaster.ins.SetMaxGauge();
		UiBlaster.ins.UpdateMaxGauge(1);

		animLeft.SetTrigger("shoot");
		animRight.SetTrigger("shoot");

		yield return new WaitForSeconds(0.4f);

		UiBlaster.ins.StartMaxGaugeDown(0.4f);

		PSoundManager.ins.PlayOneShot(clipBlaster);

		GameCore.ins.MonsterHit(MakeDamageInfo());

		// Waits until the left animator leaves the shoot state, so the gauge returns to normal
		// only after the animation ends.
		yield return new WaitUntil(() => !animLeft.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.body_shoot"));

		mActiveBlaster = false;

		UiBlaster.ins.SetNormalGauge();
		UiBlaster.ins.UpdateNormalGauge(0);
	}

	DamageInfo MakeDamageInfo()
	{
		// Example: mDamageMulti 10 plus a passive of 5.7 truncates to 15, so the hit deals 15
		// times ship damage.
		int mul = mDamageMulti + (int)TrooperPassive.ins.blasterAtkPersent;
		return new DamageInfo(Ship.ins.Dmg * mul, Who.Blaster);
	}

}
