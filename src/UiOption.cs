/*
 * Runs the options panel. It shows and hides itself with open and close animations, reflects and
 * toggles the music and effect mute flags held by PSoundManager, and opens the linked panels. It
 * also drives the logout and reset flows: each asks for confirmation through UiMsg, shows UiSaving
 * while a save runs, and on success leaves for the Title scene through GoToTitle. The static ins
 * is set in PAwake and cleared on destroy only when it still points at this instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UiOption : MonoBehaviour, PAwake
{
	private PAnimPlayer mAnimPlayer;
	public UISprite stBGM;
	public UISprite stEffect;
	public UISprite mStLogout;
	public Collider2D mColLogOut;
	public GameObject mCoupon;

	public static UiOption ins { get; private set; }
	void OnDestroy()
	{
		if (ins == this) {
			ins = null;
		}
	}

	/// <summary>
	/// Caches the animation player, then deactivates the panel, so it starts hidden but stays
	/// reachable through ins.
	/// </summary>
	public void PAwake()
	{
		ins = this;
		mAnimPlayer = gameObject.GetComponentInChildren<PAnimPlayer> ();
		gameObject.SetActive (false);
	}

	/// <summary>
	/// The object is activated before the coroutine starts because Unity cannot start a coroutine
	/// on an inactive GameObject.
	/// </summary>
	public void BringIn()
	{
		PUi.ins.PlayAudioUiOpen ();
		gameObject.SetActive (true);
		StartCoroutine (BringInRoutine());			
	}
	/// <summary>
	/// BtnCancel is registered for both the back key and the back blind, so either one closes the
	/// panel. The front blind stays on only for the length of the opening animation.
	/// </summary>
	IEnumerator BringInRoutine()
	{
		PUi.ins.BackKeyOn (BtnCancel);
		PUi.ins.FrontBlindOn (transform);
		PUi.ins.BackBlindOn (transform, BtnCancel);

		UpdateDisplay ();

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
	/// The back key and back blind are released first. Deactivation waits until the closing
	/// animation time has passed, because deactivating earlier would stop this coroutine.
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

	public void UpdateDisplay()
	{
		OnOffCoupon ();
		UpdateDisplay_BGM ();
		UpdateDisplay_Effect ();
		UpdateLogoutBtn ();
	}
	void UpdateDisplay_BGM()
	{
		if (PSoundManager.ins.muteBgm)
			stBGM.spriteName = "BGM_02";
		else
			stBGM.spriteName = "BGM";
	}
	void UpdateDisplay_Effect()
	{
		if (PSoundManager.ins.muteEffect)
			stEffect.spriteName = "FX_02";
		else
			stEffect.spriteName = "FX";
	}
	void UpdateLogoutBtn()
	{
		mStLogout.color = Color.white;
		mColLogOut.enabled = true;
	}
	public void BtnBGM()
	{
		PUi.ins.PlayAudioClick ();
		PSoundManager.ins.muteBgm = !PSoundManager.ins.muteBgm;
		UpdateDisplay_BGM ();
	}
	public void BtnFX()
	{
		PUi.ins.PlayAudioClick ();
		PSoundManager.ins.muteEffect = !PSoundManager.ins.muteEffect;
		UpdateDisplay_Effect ();
	}
	public void BtnTip()
	{
		PUi.ins.PlayAudioClick ();
		UiTutorial.ins.BringIn ();
	}
	public void BtnReview()
	{
		PUi.ins.PlayAudioClick ();
		Application.OpenURL ("market://details?id=com.brisavo.spinfighter");
	}
	public void BtnLanguage()
	{
		PUi.ins.PlayAudioClick ();
		UiOption_Language.ins.BringIn ();
	}
	public void BtnLogout()
	{
		PUi.ins.PlayAudioClick ();
		LogOutProcess ();
	}
	public void BtnReset()
	{
		PUi.ins.PlayAudioClick ();
		ResetProcess ();
	}
	public void BtnReport()
	{
		PUi.ins.PlayAudioClick ();
		Application.OpenURL ("mailto:support@studio.example");
	}
	public void BtnCreadits()
	{
		PUi.ins.PlayAudioClick ();
		UiOption_Credits.ins.BringIn ();
	}

	void LogOutProcess()
	{
		UiMsg.ins.BringIn (Msg.LOGOUT_ASK_REALLY, OnLogoutOut, EMessageType.YesOrNo);
	}
	/// <summary>
	/// A declined answer does nothing. In guest mode the save is started with no callback and the
	/// code leaves at once. Other modes pass OnSave_Logout and wait for its result.
	/// </summary>
	void OnLogoutOut(ResultBox rbox)
	{
		if (rbox.isSuccess) {
			UiSaving.ins.BringIn (Msg.RESTART_AFTER_SAVE);
			if (LoginHelper.ModeCached == LoginMode.GUEST) {
				SaveManager.ins.Save (false, true, null);
				LoginHelper.DeleteMode ();
				UiSaving.ins.DissMiss ();
				GoToTitle ();
			} else {
				SaveManager.ins.Save (false, false, OnSave_Logout);
			}
		}
	}
	/// <summary>
	/// On failure the saving overlay closes and the error text is shown, so the player stays in the
	/// game with the login mode kept.
	/// </summary>
	void OnSave_Logout(PResult rbox)
	{
		UiSaving.ins.DissMiss ();
		if (rbox.Result == true) {
			LoginHelper.DeleteMode();
			GmSocial.LogOut ();
			GoToTitle ();
		} else {
			UiMsg.ins.BringIn (rbox.ErrorMesage, null, EMessageType.JustYes);
		}
	}

	void ResetProcess()
	{
		UiMsg.ins.BringIn (Msg.RESET_ASK_REALLY, OnSelect_Reset, EMessageType.YesOrNo);
	}
	/// <summary>
	/// Only a confirmed answer starts the reset save.
	/// </summary>
	void OnSelect_Reset(ResultBox rbox)
	{
		if (rbox.isSuccess == true) {
			UiSaving.ins.BringIn (Msg.RESTART_AFTER_SAVE);
			SaveManager.ins.SaveReset (OnSave_Reset);
		}
	}
	/// <summary>
	/// Follows the same path as OnSave_Logout, but without clearing the login mode or logging out
	/// of the social service.
	/// </summary>
	void OnSave_Reset(PResult result)
	{
		UiSaving.ins.DissMiss ();

		if (result.Result == true) {
			GoToTitle ();
		} else {
			UiMsg.ins.BringIn (result.ErrorMesage, null, EMessageType.JustYes);
		}
	}
	void GoToTitle()
	{
		// saveLock is set and the autosave stopped before the scene load so no further save runs
		// while leaving the game scene.
		SaveManager.ins.saveLock = true;
		SaveManager.ins.StopAutoSave ();
		Radio.ins.StopRadio ();
		SceneManager.LoadScene ("Title");
	}
	public void OnOffCoupon()
	{
		mCoupon.SetActive (true);
	}
}
