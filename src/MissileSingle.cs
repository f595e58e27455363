/*
 * Flies a single-visual missile from a start point to a target and reports the hit. Shoot lets the
 * base class store the damage info and release callback, resets the colour, activates the object
 * at the start point and starts a 0.5 second quadratic ease-in move to the target. When the move
 * completes, OnHit passes this missile and the stored damage to GameCore.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class MissileSingle : Missile {
	private Transform _tn;

	/*	----------------------------------------------------------------
	 *	Awake.
	 *	----------------------------------------------------------------
	 */
	public override void Awake() {
		base.Awake();
		// The transform is cached here, so position must not be read before Awake has run.
		_tn = transform;
	}

	/*	----------------------------------------------------------------
	 *	Self position.
	 *	----------------------------------------------------------------
	 */
	override
	public Vector3 position {
		get { return _tn.position; }
	}

	/*	----------------------------------------------------------------
	 *	Shoot.
	 *	----------------------------------------------------------------
	 */
	override
	public void Shoot(DamageInfo dmgInfo, Vector3 pos, Vector3 target, System.Action<Missile> onRelease) {
		// The base call comes first so that mDmgInfo is already set when OnHit reads it at the end
		// of the tween.
		base.Shoot(dmgInfo, pos, target, onRelease);
		ResetMisiileColor();

		gameObject.SetActive(true);
		// The position is set before the tween starts, so the move always begins from pos rather
		// than from wherever a reused missile was left.
		transform.position = pos;
		transform
			.DOMove(target, 0.5f, false)
			.SetRelative(false)
			.SetEase(Ease.InQuad)
			.OnComplete(OnHit);
	}

	/*	----------------------------------------------------------------
	 *	On hit.
	 *	----------------------------------------------------------------
	 */
	void OnHit() {
		GameCore.ins.HitMissile(this, mDmgInfo);
	}

	/*	----------------------------------------------------------------
	 *	Kill.
	 *	----------------------------------------------------------------
	 */
	override
	public void Kill() {
		// Kill destroys the object instead of deactivating it; MissilePool.Load uses Kill to clear
		// old pool contents.
		Destroy(gameObject);
	}

} /// end of class
