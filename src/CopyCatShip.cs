/*
 * Flies a helper ship in along one DOTween path, fires pooled missiles at the monster on a fixed
 * interval, and flies it out along another path on request. StartAttack stores damage and interval
 * and plays the entry sequence, whose completion starts FireRoutine. StopAttack stops that
 * routine, plays the exit sequence and calls the given callback when it ends. Each sequence is
 * built on first use and then kept, so later calls just restart it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CopyCatShip : MonoBehaviour {

	Transform mTn;
	Sequence mSeqIn;
	Sequence mSeqOut;

	public Missile ResMissile;

	Transform mShootPoint;
	MissilePool mMissilePool; 
	BigInt mDmg;
	float mShootTic;

	PSpinePlayer mSpinePlayer;

	void Awake() {
		mTn = transform;
		mShootPoint = mTn.Find("ShootPoint");
		InitMissilePool();
	}

	public void StartAttack(BigInt dmg, float shootTic) {
		mDmg = dmg;
		mShootTic = shootTic;
		mSeqOut.Pause();

		if (mSeqIn != null) {
			mSeqIn.Restart();
		}
		else {
			MakeStartAttackSeq();
		}
		AttachSpinePlayer();
		mSpinePlayer.PlayLoop("run", "IDLE");
	}

	System.Action mOnFinishOut;
	/// <summary>
	/// Stopping the coroutines and the entry path ends firing before the exit path plays. onFinish
	/// runs when the exit sequence completes.
	/// </summary>
	public void StopAttack(Action onFinish) {
		StopAllCoroutines();
		mSeqIn.Pause();
		mOnFinishOut = onFinish;

		if (mSeqOut != null) {
			mSeqOut.Restart();
		}
		else {
			MakeStartOutSeq();
		}
		AttachSpinePlayer();
		mSpinePlayer.PlayLoop("run", "IDLE");
	}


	void MakeStartAttackSeq() {
		DOTweenPath path = mTn.Find("PathIn").GetComponent<DOTweenPath>();
		Vector3[] wayPoints = path.wps.ToArray();

		// The ship is placed on the first waypoint only when this sequence is built.
		mTn.position = wayPoints[0];
		// SetAutoKill(false) keeps the sequence after it completes, which lets StartAttack Restart
		// it instead of rebuilding it.
		mSeqIn = DOTween.Sequence().SetAutoKill(false);
		mSeqIn.Append(mTn.DOPath(wayPoints, 1.5f, PathType.CatmullRom, PathMode.Full3D, 10));
		mSeqIn.OnComplete(OnFire);
	}

	void MakeStartOutSeq() {
		DOTweenPath path = mTn.Find("PathOut").GetComponent<DOTweenPath>();
		Vector3[] wayPoints = path.wps.ToArray();

		mSeqOut = DOTween.Sequence().SetAutoKill(false);
		mSeqOut.Append(mTn.DOPath(wayPoints, 2.0f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.InQuad));
		mSeqOut.OnComplete(OnOut);
	}

	void InitMissilePool() {
		mMissilePool = MissilePool.Get();
		mMissilePool.Load(ResMissile, 50, 10);
	}

	void OnFire() {
		StartCoroutine(FireRoutine());
	}

	/// <summary>
	/// The target is read once. It keeps the monster hit point's y and z but takes the ship's x at
	/// the moment firing starts, so every shot aims at the same point.
	/// </summary>
	IEnumerator FireRoutine() {
        Vector3 hitPos = Monster.ins.GetHitPos();
        Vector3 myPos = mTn.position;

        hitPos.x = myPos.x;
        
        while (true) {
			Missile missileNew = mMissilePool.GetMissile();

			missileNew.GetComponent<SelectMissilePack>().SetPack(0);
			missileNew.SetMissileColor(Ship.ins.missileColor);

			DamageInfo dmgInfo = new DamageInfo(mDmg, Who.Copycat);
			// Each missile goes back to the pool through this callback.
			missileNew.Shoot(dmgInfo, mShootPoint.position, hitPos, missile => {
				mMissilePool.ReleaseMissile(missile);
			});

			yield return new WaitForSeconds(mShootTic);
		}
	}

	void OnOut() {                      //사라짐.
		PUtil.Toss(mOnFinishOut);
	}

	void AttachSpinePlayer() {
		if (mSpinePlayer == null) {
			mSpinePlayer = gameObject.AddComponent<PSpinePlayer>();
		}
	}
}
