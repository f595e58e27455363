/*
 * Runs the title scene: it starts music and the intro animation, loads tables and creates
 * services, then walks a chain of callbacks through version check, time sync, login and save
 * loading before waiting for a touch to load the Game scene. Each step shows a status line through
 * UiReadyMsg, and most failures show a message whose button retries that step. The login path
 * follows the stored LoginHelper.Mode, or the player's choice when none is stored.
 * mMushCheckGuestData marks a social login chosen on this screen, whose cloud save must be checked
 * against local guest data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class TitleManager : MonoBehaviour
{
	public AudioClip clipBgm;
	
	bool mMushCheckGuestData;

	[Header("spine")]
	public SkeletonAnimation anim1;
	public SkeletonAnimation anim2;
	public SkeletonAnimation anim3;
	public GameObject goBackground;

	// Use this for initialization
	void Start()
	{
		StartCoroutine(InitRoutine());		
	}
    
	IEnumerator InitRoutine()
    {
		PSoundManager.Ready();
		PSoundManager.ins.PlayBgm(clipBgm);

		// All three animations start hidden; SpineTitleRoutine reveals them in sequence while
		// loading goes on.
		anim3.gameObject.SetActive(false);
		anim1.gameObject.SetActive(false);  
		anim2.gameObject.SetActive(false);  
		
		SuperManager.LoadDicLang();

		StartCoroutine(SpineTitleRoutine());
		
		// UiReadyMsg.ins is assigned in its PAwake, so the UI root is awakened by hand before the
		// ready message is shown.
		PUtil.ManualAwake(PUiRoot.ins.tn);
		UiReadyMsg.ins.BringIn(Msg.READY_WORLD);
		
		yield return null;

		PBackKey.Ready();
		PBackKey.ins.Clear();
		// From now on the back key goes through the quit prompt.
		PBackKey.ins.SetOnQuit(SuperManager.ins.OnTryApplicationQuit);
		
		//데이터
		yield return SuperManager.LoadDic();						
		// Tables are fully loaded before PlayerInfo and the services below are created.
		PlayerInfo.Ready();
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		yield return null;
		
		PIGAWorks.Ready();
		GmSocial.Ready();
		PUnityInApp.Ready();
		PAdManager.Ready(); 
		SaveManager.Ready();

		// From here the flow continues through callbacks, not this coroutine.
		CheckingServerVersion();
	}

	void CheckingServerVersion()
	{
		UiReadyMsg.ins.BringIn(Msg.READY_VERSION_CHECKING);

		PWebTextLoader.Download(CheckingServerVersion_Result, "http://www.brisavo.example/Event/spin_aos_ver.txt", 5);
	}

	void CheckingServerVersion_Result(PWebTextLoaderReault result)
	{
		if(result.State == PWebTextLoaderState.Success)
		{
			// A newer version in the downloaded text leaves only the store page as a way forward;
			// otherwise time sync follows.
			if(PUtil.HasNewVersion(result.Msg, "1.13.29"))
				UiMsg.ins.BringIn(Msg.NEW_VERSION_ABLE, CheckingServerVersion_MoveToPage, EMessageType.JustYes);
			else
				SyncGoogleTime();			
		}
		else
		{			
			UiMsg.ins.BringIn(Msg.VERSION_CEHCKING_URL_CONNECT_FAIL, CheckingServerVersion_Again, EMessageType.JustYes);
		}
	}

	void CheckingServerVersion_MoveToPage(ResultBox rbox)
	{		
		// Opening the store page also quits, so the old build goes no further.
		Application.OpenURL("market://details?id=com.brisavo.spinfighter");
		Application.Quit();
	}



	void CheckingServerVersion_Again(ResultBox rbox)
	{
		CheckingServerVersion();
	}


	void SyncGoogleTime()
	{
		UiReadyMsg.ins.BringIn(Msg.SYNCHRONIZE_TIME);		
		// Login starts only after the time sync reports success; a failure loops back here through
		// the retry message.
		PRealDate.Ready(
			(bool done)=>{
				if(done)
				    Login();
				else
					UiMsg.ins.BringIn(Msg.SYNCHRONIZE_TIME_FAIL_AGAIN, SyncGoogleTimeAgain, EMessageType.JustYes);
			});
	}
	
	void SyncGoogleTimeAgain(ResultBox rbox)
	{
		SyncGoogleTime();
	}


	void Guest_CheckExistingData()
	{
		// Existing guest data is loaded without a warning; the warning appears only when no guest
		// data exists yet.
		if(LoginHelper.ExistGuestData())
		{
			Login_Guest();
		}
		else
		{
			Guest_Warning();
		}
	}

	void Guest_Warning()
	{
		UiMsg.ins.BringIn(Msg.GUEST_MODE_WARNING, Guest_Warning_Result, EMessageType.YesOrNo);
	}

	void Guest_Warning_Result(ResultBox rbox)
	{
		// Declining the warning returns to the login choice.
		if(rbox.isSuccess)
			Login_Guest();
		else
			Login_Select();
	}


	void SocialLogin()
	{
		UiReadyMsg.ins.BringIn(Msg.READY_GOOGLE_LOGIN);
		PGoogleGame.ins.Login(SocialLogin_OnGoogleLogin);
	}

	void SocialLogin_AgainAsk(ResultBox rbox)
	{
		UiMsg.ins.BringIn(Msg.TRY_GOOGLE_PLAY_LOGIN_AGAIN , SocialLogin_Again, EMessageType.JustYes);
	}

	void SocialLogin_Again(ResultBox rbox)
	{
		SocialLogin();
	}

	void SocialLogin_OnGoogleLogin(PResult rbox)
	{
		// The failure text gets a guide appended, and its button leads to a second prompt before
		// login is retried.
		if(rbox.IsFail)
		{
			UiMsg.ins.BringIn(
				rbox.ErrorMesage + "\n" +
				Msg.GOOGLE_PLAY_LOGIN_FAIL_GUIDE, 
				SocialLogin_AgainAsk, EMessageType.JustYes);
			return;
		}
		
		LoadFromCloud();
	}

	void SocialLogin_OnGameCenterLogin(PResult result)
	{
		if(result.Result == false)
		{
			UiMsg.ins.BringIn(result.ErrorMesage, SocialLogin_AgainAsk, EMessageType.JustYes);				
			return;
		}

		LoadFromCloud();
	}


	void Login()
	{
		UiReadyMsg.ins.BringIn(Msg.LOGIN_PROCESS);
		
		// A stored mode skips the selection screen; no mode or an unknown one shows it.
		switch(LoginHelper.Mode)
		{
			case LoginMode.NULL: 	Login_Select(); break;
			case LoginMode.GUEST: 	Login_Guest(); 	break;	
			case LoginMode.GOOGLE_PLAY: case LoginMode.GAME_CENTER: SocialLogin(); break;
			default: Login_Select(); break;
		}
	}

	void Login_Select()
	{
		UiReadyMsg.ins.BringIn(Msg.LOGIN_SELECT);
		UiSelectLoginMode.Ins.BringIn(Login_Select_Result);
	}

	void Login_Select_Result(LoginMode loginMode)
	{
		LoginHelper.Mode = loginMode;
				
		switch(loginMode)
		{
			case LoginMode.GUEST: 	
				Guest_CheckExistingData(); 	
				break;

			case LoginMode.GOOGLE_PLAY: case LoginMode.GAME_CENTER:	
				// Only a social login chosen here sets the guest-data check; a stored social mode
				// reaching SocialLogin through Login leaves it false, so no conflict prompt
				// appears.
				SetGuestDataCheck();		
				SocialLogin();	
				break;

			default: 
				Guest_CheckExistingData(); 	
				break;
		}
	}

	void SetGuestDataCheck()
	{	mMushCheckGuestData = true; }

	void Login_Guest()
	{
		SaveManager.ins.Load(LoginHelper.GuestData);
		TouchToFight();
	}




	void LoadFromCloud()
	{
		UiReadyMsg.ins.BringIn(Msg.READY_DOWNLOAD_SAVEDATA);
		GmSocial.LoadGameData(LoadFromCloud_OnLoadDataFromGameCenter);
	}

	void LoadFromCloudAsk(ResultBox rbox)
	{
		UiMsg.ins.BringIn(Msg.GOOGLE_PLAY_LOAD_CLOUD_DATA_AGAIN, LoadFromCloudAgain, EMessageType.JustYes);
	}

	void LoadFromCloudAgain(ResultBox rbox)
	{ LoadFromCloud(); }

	/// <summary>
	/// On success the cloud data goes to LoadAutoCompaire and the guest check follows; on failure
	/// one error code has its own message and any other shows the error text, both leading back to
	/// retrying the social login, not just the download.
	/// </summary>
	void LoadFromCloud_OnLoadDataFromGameCenter(PResult result)
	{						
		//AUTO SAVE
		if(result.Result)
		{
			SaveManager.ins.LoadAutoCompaire( (byte[])result.ExtraData);
			LoadFromCloud_CheckGuestData();
			return;
		}
			
		//LOAD FAIL
		switch(result.ErrorCode)
		{
			//아이클라우드 드라이브 사용안함으로 되있을시.
			case 27:
				UiMsg.ins.BringIn(Msg.TURN_ON_ICLOUD_DRIVE, SocialLogin_AgainAsk, EMessageType.JustYes);
				break;

			default:
				UiMsg.ins.BringIn(result.ErrorMesage, SocialLogin_AgainAsk, EMessageType.JustYes);
				break;
		}
	}



	void LoadFromCloud_CheckGuestData()
	{
		//결혼등록해야될 게스트 데이터가 있다.
		if(mMushCheckGuestData)
		{
			// Read after LoadAutoCompaire has run, so this is whatever that call left in
			// SaveManager.
			PSaveKit cloudData = SaveManager.ins.data;
			PSaveKit guestData = new PSaveKit();
			guestData.LoadFromPlayerPrefs(LoginHelper.SAVE_KEY);
			
			//게스트 데이터는 없고, 클라우드것만 있다면?
			if(guestData.IsEmptyData)
			{
				TouchToFight();
				return;		
			}


			//기존 게임과 연동할 것이냐?
			int cloudLv = UserLevel.GetLevel(cloudData);
			int guestLv = UserLevel.GetLevel(guestData);
			TimeSpan cloudData_playTime = PlayerInfo.GetTotalPlayTime(cloudData);
			TimeSpan guestData_playTime = PlayerInfo.GetTotalPlayTime(guestData);
			UiAskResolveDataConflict.Ins.SetGuest( guestLv, guestData_playTime);
			UiAskResolveDataConflict.Ins.SetCloud( cloudLv, cloudData_playTime);
			UiAskResolveDataConflict.Ins.BringIn(LoadFromCloud_ResolveConflicts);
			
		}
		else
		{
			TouchToFight();
		}
	}


	void LoadFromCloud_ResolveConflicts(LoginMode mode)
	{
		// Picking guest data makes it current and saves it; for either choice the local guest save
		// is deleted afterwards.
		if(mode == LoginMode.GUEST)
		{
			PSaveKit guestData = new PSaveKit();
			guestData.LoadFromPlayerPrefs(LoginHelper.SAVE_KEY);

			SaveManager.ins.SetData(guestData);
			SaveManager.ins.Save(guestData);

			LoginHelper.DeleteGuestData();
			TouchToFight();
			return;
		}


		//클라우드에서 바로호출.
		if(mode == LoginMode.GOOGLE_PLAY || mode == LoginMode.GAME_CENTER)
		{
			LoginHelper.DeleteGuestData();
			TouchToFight();
			return;
		}
	}

	void LoadFromCloud_OnLoadDataFromGoogle(ResultBox rbox)
	{	
		//AUTO SAVE
		if(rbox.isSuccess)
		{
			SaveManager.ins.LoadAutoCompaire(rbox.extraBytes);
			TouchToFight();
		}
		else
		{
			UiMsg.ins.BringIn(rbox.msg, LoadFromCloudAsk, EMessageType.JustYes);
		}
	}



	void TouchToFight()
	{ StartCoroutine(TitleRoutine()); }
	
	IEnumerator SpineTitleRoutine()
	{
		// Timeline: the first animation plays 3 s, then the background and anim1 for 3 s, then
		// TITLE_start for 1.167 s before TITLE_IDLE loops.
		anim3.gameObject.SetActive(true); yield return new WaitForSeconds(3f);
		anim3.gameObject.SetActive(false); goBackground.SetActive(true);
		anim1.gameObject.SetActive(true);  anim1.AnimationName = "animation"; yield return new WaitForSeconds(3f);
		anim2.gameObject.SetActive(true); anim2.AnimationName = "TITLE_start"; yield return new WaitForSeconds(1.167f);
		anim2.loop = true;
		anim2.AnimationName = "TITLE_IDLE";
	}
	
	IEnumerator TitleRoutine()
	{
		UiReadyMsg.ins.DissMiss();
		UiTouchToFight.ins.BringIn();
		// The touch prompt stays up at least half a second before a touch is awaited.
		yield return new WaitForSeconds(0.5f);		
		yield return new WaitAnyTouch();
		// The scene blind finishes coming in before the Game scene starts loading.
		yield return UiSceneBlind.ins.BringInRoutine();
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Game");		
	}
}
