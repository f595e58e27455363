/*
 * Lets the player pick the display language. Each language button sets
 * LocalLanguage.currentLanguage and updates the six sprites so only the chosen language shows its
 * selected image. ResetDicLng then reloads the language dictionary and asks other UI singletons to
 * refresh their text. The panel opens and closes with the same blind, back-key and animation steps
 * as the other option panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiOption_Language : MonoBehaviour, PAwake 
{
	private PAnimPlayer mAnimPlayer;
	public UISprite stKor;
	public UISprite stEng;
	public UISprite stJpn;
	public UISprite stChn_g;
	public UISprite stChn_b;
	public UISprite stSpanish;

	public static UiOption_Language ins { get; private set; }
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
	/// <summary>
	/// UpdateDisplay runs before the opening animation, so the highlighted language is already
	/// correct when the panel appears.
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

	void UpdateDisplay()
	{
		UpdateItem_Kor ();
		UpdateItem_Eng ();
		UpdateItem_Jpn ();
		UpdateItem_Chn_g ();
		UpdateItem_Chn_b ();
		UpdateItem_Spanish ();
	}

	void UpdateItem_Kor()
	{
		if (LocalLanguage.currentLanguage == SystemLanguage.Korean)
			stKor.spriteName = "kor_01";
		else
			stKor.spriteName = "kor_02";
	}
	void UpdateItem_Eng()
	{
		if (LocalLanguage.currentLanguage == SystemLanguage.English)
			stEng.spriteName = "ENGLISH";
		else
			stEng.spriteName = "ENGLISH _02";
	}
	void UpdateItem_Jpn()
	{
		if (LocalLanguage.currentLanguage == SystemLanguage.Japanese)
			stJpn.spriteName = "jpn_01";
		else
			stJpn.spriteName = "jpn_02";
	}
	/// <summary>
	/// Both ChineseSimplified and the generic Chinese value highlight this button. A device
	/// reporting plain Chinese therefore shows the simplified choice as selected.
	/// </summary>
	void UpdateItem_Chn_g()
	{
		if (LocalLanguage.currentLanguage == SystemLanguage.ChineseSimplified ||
			LocalLanguage.currentLanguage == SystemLanguage.Chinese )
			stChn_g.spriteName = "chn_gan_01";
		else
			stChn_g.spriteName = "chn_gan_02";
	}
	void UpdateItem_Chn_b()
	{
		if (LocalLanguage.currentLanguage == SystemLanguage.ChineseTraditional)
			stChn_b.spriteName = "chn_bun_01";
		else
			stChn_b.spriteName = "chn_bun_02";
	}
	void UpdateItem_Spanish()
	{
		if (LocalLanguage.currentLanguage == SystemLanguage.Spanish)
			stSpanish.spriteName = "espanol ";
		else
			stSpanish.spriteName = "espanol_02";
	}


	/// <summary>
	/// The language is set first so that UpdateDisplay and ResetDicLng both read the new value.
	/// Picking the language already in use still reloads the dictionary and shows the message.
	/// </summary>
	public void BtnKor()
	{
		LocalLanguage.currentLanguage = SystemLanguage.Korean;
		UpdateDisplay ();
		ResetDicLng ();
	}
	public void BtnEnglish()
	{
		LocalLanguage.currentLanguage = SystemLanguage.English;
		UpdateDisplay ();
		ResetDicLng ();
	}
	public void BtnJPN()
	{
		LocalLanguage.currentLanguage = SystemLanguage.Japanese;
		UpdateDisplay ();
		ResetDicLng ();
	}
	public void BtnChnGan()
	{
		LocalLanguage.currentLanguage = SystemLanguage.ChineseSimplified;
		UpdateDisplay ();
		ResetDicLng ();
	}
	public void BtnChnBun()
	{
		LocalLanguage.currentLanguage = SystemLanguage.ChineseTraditional;
		UpdateDisplay ();
		ResetDicLng ();
	}
	public void BtnSpanish()
	{
		LocalLanguage.currentLanguage = SystemLanguage.Spanish;
		UpdateDisplay ();
		ResetDicLng ();
	}

	/// <summary>
	/// The dictionary load comes before every refresh call. Each refresh goes through a static
	/// instance, so each of these singletons must exist when a language button is pressed, or a
	/// NullReferenceException is thrown.
	/// </summary>
	void ResetDicLng()
	{
		SuperManager.LoadDicLang ();
		UiInfo.ins.UpdateDisplay ();
		Monster.ins.UpdateLanguage ();
		UiMonsterGauge.ins.UpdateLanguage ();
		UiBossCall.ins.UpdateLanguage ();
		UiArchieveRewardMard.ins.UpdateLanguage ();
		UiHomework.ins.UpdateDisplay ();
		UiBlaster.ins.UpdateLanguage ();

		UiMsg.ins.BringIn (Msg.LANGUAGE_CHANGED, null ,EMessageType.JustYes);
	}
}
