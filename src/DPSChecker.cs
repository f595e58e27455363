/*
 * Holds dps as trooper damage plus ship dps, refreshed every frequency seconds once Active starts
 * the loop; between refreshes it keeps the last sum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DPSChecker : MonoBehaviour {

	public static DPSChecker ins { get; private set; }

	public float frequency = 0.5f;
	public BigInt dps = new BigInt(0L);

	void Awake() {
		ins = this;
	}

	void OnDestroy() {
		if (ins == this) {
			ins = null;
		}
	}

	public void Active() {
		StartCoroutine(DPSCheckRoutine());
	}

	IEnumerator DPSCheckRoutine() {
		while (true) {
			dps = TrooperManager.ins.allTrooperDamage + Ship.ins.dps;
			yield return new WaitForSeconds(frequency);
		}
	}
}
