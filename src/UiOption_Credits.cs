/*
 * Shows and hides the credits panel with its open and close animations, and has no other content
 * logic. PAwake registers the static ins and hides the object, and BringIn opens it. BtnCancel,
 * the back key or the back blind runs DissMiss, which deactivates the object only after the
 * closing animation time has elapsed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiOption_Credits : MonoBehaviour, PAwake 
{
	private PAnimPlayer mAnimPlayer;

	public static UiOption_Credits ins { get; private set; }
	void OnDestroy()
	{
		if (ins == this)
			ins = null;
	}
	public void PAwake()
	{
		ins = this;
		mAnimPlayer = gameObject.GetComponentInChildren<PAnimPlayer> ();
		gameObject.SetActive (false);
	}
	public void BringIn()
	{
		PUi.ins.PlayAudioUiOpen ();
		gameObject.SetActive (true);
		StartCoroutine (BringInRoutine());			
	}
	IEnumerator BringInRoutine()
	{
		PUi.ins.BackKeyOn (BtnCancel);
		PUi.ins.FrontBlindOn (transform);
		PUi.ins.BackBlindOn (transform, BtnCancel);

		mAnimPlayer.Play (PAnimGroup.GroupBringIn);
		yield return new WaitForSeconds (mAnimPlayer.PlayTime (PAnimGroup.GroupBringIn));

		PUi.ins.FrontBlindOff (transform);
	}

	public void DissMiss()
	{
		PUi.ins.PlayAudioUiClose ();
		StartCoroutine (DissMissRoutine ());
	}
	/// <summary>
	/// SetActive(false) comes last, because deactivating the object would stop this coroutine
	/// before the wait ends.
	/// </summary>
	IEnumerator DissMissRoutine()
	{
		PUi.ins.BackKeyOff (BtnCancel);
		PUi.ins.BackBlindOff (transform);
		PUi.ins.FrontBlindOn (transform);

		mAnimPlayer.Play (PAnimGroup.GroupDissMiss);
		yield return new WaitForSeconds (mAnimPlayer.PlayTime (PAnimGroup.GroupDissMiss));

		PUi.ins.FrontBlindOff (transform);
		gameObject.SetActive (false);
	}

	public void BtnCancel()
	{
		PUi.ins.PlayAudioClick ();
		DissMiss ();
	}
}
