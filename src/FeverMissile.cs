/*
 * Flies a missile toward a fixed target and damages the monster when it arrives. Shot stores
 * target and damage and starts FlyRoutine. Each frame, that routine adds a launch push that fades
 * and a homing pull that grows, and turns the missile toward its last movement. On arrival it
 * plays hit effects, calls MonsterHit as a FeverMissile and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FeverMissile : MonoBehaviour {

	public float shotPowerMin = 2f;
	public float shotPowerMax = 3f;
	public float decraseStartPower;
	public float increaseFlyPower;
	public float flyPowerMax = 40;

	Vector3 mTarget;


	public void Shot(Vector3 pos, BigInt dmg) {
        mDmg = dmg;
		mTarget = pos;
		StartCoroutine(FlyRoutine());
	}

    public AudioClip clipFly;
	IEnumerator FlyRoutine() {
		PSoundManager.ins.PlayOneShot(clipFly);

		// The launch direction is up rotated by 138 to 222 degrees, so within 42 degrees of
		// straight down, with a strength between shotPowerMin and shotPowerMax.
		Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(new Vector3(0, 0, Random.Range(138f, 222f))), Vector3.one);
		Vector3 startPower = m * Vector3.up * Random.Range(shotPowerMin, shotPowerMax);
		float curPower = 0;

		Vector3 lastPos = transform.position;

		while (true) {
			transform.position += startPower * Time.deltaTime;

			Vector3 dir = (mTarget - transform.position).normalized;
			transform.position += dir * Time.deltaTime * curPower;

			// The push shrinks by deltaTime squared times decraseStartPower, while the pull grows
			// by deltaTime times increaseFlyPower up to flyPowerMax.
			startPower = Vector3.MoveTowards(startPower, Vector3.zero, Time.deltaTime * Time.deltaTime * decraseStartPower);
			curPower = Mathf.MoveTowards(curPower, flyPowerMax, Time.deltaTime * increaseFlyPower);

			var lastDir = transform.position - lastPos;
			lastPos = transform.position;

			float angle = PUtil.Angle2D(lastDir.normalized);
			transform.localRotation = Quaternion.Euler(0, 0, angle);

			// Arrival means within about 0.32 units, since 0.1 is a squared distance.
			if ((transform.position - mTarget).sqrMagnitude < 0.1f) {
				GameObject go = Instantiate(ptcHit.gameObject);
				go.GetComponent<PPtcPlayer>().Play(transform.position, 1);
				transform.Find("smoke").GetComponent<SpiltParticle>().Spilt(2);

                DamageInfo dmg = new DamageInfo(mDmg, Who.FeverMissile);
                GameCore.ins.MonsterHit(dmg);
                Destroy(gameObject);
                yield break;
			}
			yield return null;
		}
	}

	public PPtcPlayer ptcHit;
	BigInt mDmg;
}
