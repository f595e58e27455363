/*
 * Holds back the fever description panel after a level up. A level up while the panel is hidden
 * sets a pending flag. The next monster change that is not a boss clears the flag and brings the
 * panel in once nothing is blocking. Init must run after FeverManager.ins and Monster.ins exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FeverNoticeManager : MonoBehaviour {

	public static FeverNoticeManager ins { get; private set; }

	public bool mHaveNotive;

	void Awake() {
		ins = this;
	}

	void OnDestroy() {
		ins = null;
	}

	public void Init() {
		FeverManager.ins.onLevelUp += OnFeverLevelUp;
		Monster.ins.onChanged += OnMonsterChanged;
	}

	void OnFeverLevelUp() {
		if (!UiFeverDesc.ins.gameObject.activeSelf) {
			mHaveNotive = true;
		}
	}

	void OnMonsterChanged() {
		if (mHaveNotive) {
			if (!Monster.ins.isBoss) {
				mHaveNotive = false;
				Start_BringIn_UiFeverDesc();
			}
		}
	}

	Coroutine coBringIn_UiFeverDesc;
	void Start_BringIn_UiFeverDesc() {
		// A notice still waiting to be shown is replaced, so the panel is brought in once.
		if (coBringIn_UiFeverDesc != null) {
			StopCoroutine(coBringIn_UiFeverDesc);
		}
		coBringIn_UiFeverDesc = StartCoroutine(BringIn_UiFeverDesc_Routine());
	}

	IEnumerator BringIn_UiFeverDesc_Routine() {
		yield return new WaitUntil(() => BlockingObject.nothingBlocking);
		UiFeverDesc.ins.BringIn();
	}
}
