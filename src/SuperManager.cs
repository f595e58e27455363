/*
 * Holds app-wide services: it creates itself on first use under the PCore object, handles quitting
 * and loads the data tables. Quitting runs from OnTryApplicationQuit through a yes/no message to
 * OnAnser_SaveQuit and OnSave, and the app quits only after a successful save; when saving is
 * locked or there is no SaveManager, it quits right after the player confirms. LoadDicLang picks a
 * language code for the language table, and LoadDic is a coroutine that loads the other tables one
 * per frame.
 */
using UnityEngine;
using System.Collections;


public class SuperManager : MonoBehaviour
{
	static SuperManager mIns;
	/// <summary>
	/// Reading ins when no instance exists builds one through Ready, so the first read creates the
	/// manager on demand.
	/// </summary>
	public static SuperManager ins
	{
		get
		{
			if(mIns == null)
				Ready();
			
			return mIns;
		}}
		

	public static void Ready()
	{
		GameObject go = new GameObject("SuperManager");
		// PCore.ins must exist before the first access, since the new object is parented under it.
		go.transform.SetParent(PCore.ins.transform);
		mIns = go.AddComponent<SuperManager>();		
	}
	

	void Awake()
	{
		mIns = this;
	}

	void OnDestroy()
	{
		if(mIns == this) mIns = null;
	}

	public void OnTryApplicationQuit()
	{
		// The save prompt is offered only while a SaveManager exists and saving isn't locked;
		// otherwise the player is just asked to confirm quitting.
		if(SaveManager.ins != null && SaveManager.ins.saveLock == false)
			UiMsg.ins.BringIn(Msg.ASK_QUIT_APPLICATION_SAVE, OnAnser_SaveQuit, EMessageType.YesOrNo);
		else
			UiMsg.ins.BringIn(Msg.ASK_QUIT_APPLICATION, OnAnswer_JustQuit, EMessageType.YesOrNo);
	}

	void OnAnser_SaveQuit(ResultBox box)
	{	
		if(box.isSuccess)
		{
			UiSaving.ins.BringIn();
			// Auto-saving is stopped first; OnSave restarts it only if this save fails.
			SaveManager.ins.StopAutoSave();
			SaveManager.ins.Save(false, false, OnSave);
		}
	}
	void OnSave(PResult rbox)
	{
		if(rbox.Result)
		{
			// Setting saveLock after a successful save makes any later quit attempt skip the save
			// prompt.
			SaveManager.ins.saveLock = true;
			Application.Quit();
		}
		else
		{
			// On failure the saving overlay is closed and the game stays open with the error
			// shown, saving on its own again.
			UiSaving.ins.DissMiss();
			SaveManager.ins.AutoSave();
			UiMsg.ins.BringIn(rbox.ErrorMesage, null, EMessageType.JustYes);
		}

	}

	void OnAnswer_JustQuit(ResultBox box)
	{
		if(box.isSuccess)
			Application.Quit();
	}


	public static void LoadDicLang()
	{
		// Languages not listed fall back to the USA table, and Chinese and Simplified Chinese
		// share one code.
		string system_language = "USA";
		
		switch(LocalLanguage.currentLanguage)
		{
			case SystemLanguage.Korean: 	system_language = "KOR"; 	break;
			case SystemLanguage.English: 	system_language = "USA"; 	break;
			case SystemLanguage.Japanese: 	system_language = "JPN"; 	break;
			case SystemLanguage.Chinese: 	system_language = "CHNg"; 	break;
			case SystemLanguage.ChineseSimplified: system_language = "CHNg"; break;
			case SystemLanguage.ChineseTraditional: system_language = "CHNb"; break; 

			case SystemLanguage.Spanish: 	system_language = "ESP"; 	break;
			default: 						system_language = "USA"; 	break;
		}
			
		DicLng.Ready("DataTable/lng", system_language);
	}


	/// <summary>
	/// Each yield puts the next table on a later frame, one table per frame in this fixed order; a
	/// caller that yields on this coroutine resumes only after the last table.
	/// </summary>
	public static IEnumerator LoadDic()
	{
		DicClear.Ready("DataTable/clear");
		yield return null;
		DicEnemy.Ready("DataTable/enemy");
		yield return null;
		DicAchivement.Ready("DataTable/achivement");
		yield return null; 
		DicEnemyName.Ready("DataTable/enemy_name");
		yield return null; 
		DicSpinAtk.Ready("DataTable/spinAtk");
		yield return null; 
		DicSpinSpeed.Ready("DataTable/spinSpeed");
		yield return null; 
		DicTrooperSkill.Ready("DataTable/trooper_skill");
		yield return null; 
		DicTrooperSkillDetail.Ready("DataTable/trooper_skill_detail");
		yield return null; 
		DicTrooper.Ready("DataTable/trooper");
		yield return null; 
		DicSkill.Ready("DataTable/skill");
		yield return null; 
		DicInbound.Ready("DataTable/inbound");
		yield return null; 
		DicStar.Ready("DataTable/star");
		yield return null; 
		DicTutorial.Ready("DataTable/tutorial");
		yield return null; 
		DicMeteor.Ready("DataTable/meteor");
		yield return null; 
		DicShop.Ready("DataTable/shop");
		yield return null; 
		DicShipUpgrade.Ready("DataTable/ship_upgrade");
		yield return null; 
		DicSpinnerUpgrade.Ready("DataTable/spinner_upgrade");
		yield return null; 
		DicFever.Ready("DataTable/fever");
		yield return null; 
		DicGacha.Ready("DataTable/gacha");
		yield return null; 
		DicLevel.Ready("DataTable/level");
		yield return null; 
		DicSpecialShop.Ready("DataTable/special_shop");
		yield return null; 
		DicPieceDrop_Persent.Ready("DataTable/piecedrop_persent");
		yield return null;
		DicPieceDrop_Piece.Ready("DataTable/piecedrop_piece");
		yield return null;
	}
}
