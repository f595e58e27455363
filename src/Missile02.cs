/*
 * Flies a missile from a start point to a target and reports the hit, alternating between two
 * child visuals on successive shots. Shoot first lets the base class store the damage info and
 * release callback, then activates the object and starts a 0.5 second quadratic ease-in move. When
 * the move ends, OnHit hands this missile and the stored damage to GameCore.
 */
using DG.Tweening;
using UnityEngine;

public class Missile02 : Missile {

	/// <summary>
	/// Static, so the alternation is shared by every Missile02 instance: any two consecutive shots
	/// show different visuals, even when they come from separate objects.
	/// </summary>
	private static bool showFirst = true;

	private GameObject type1;

	private GameObject type2;

	private Transform _tn;

	/*	----------------------------------------------------------------
	 *	Awake.
	 *	----------------------------------------------------------------
	 */
	public override void Awake() {
		base.Awake();
		// The prefab needs children named exactly Type1 and Type2; otherwise Find returns null and
		// reading gameObject throws.
		type1 = transform.Find("Type1").gameObject;
		type2 = transform.Find("Type2").gameObject;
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
		base.Shoot(dmgInfo, pos, target, onRelease);

		ResetMisiileColor();

		gameObject.SetActive(true);
		transform.position = pos;
		// Exactly one of the two visuals is left active, so a reused missile never shows both.
		if (showFirst) {
			type1.SetActive(true);
			type2.SetActive(false);
		} else {
			type1.SetActive(false);
			type2.SetActive(true);
		}
		// Flipped after use, so the next call to Shoot picks the other visual.
		showFirst = !showFirst;
		// The tween's end fires OnHit; nothing else in this class triggers the hit.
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
		Destroy(gameObject);
	}

} /// end of class
