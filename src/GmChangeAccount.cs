/*
 * Switches a guest session to a Google Play account. It logs in, locks saving, loads the cloud
 * save and compares it with local data. If both hold progress, it asks the player which to keep.
 * Keeping guest data unlocks saving and saves locally. Choosing cloud data stops saving and
 * reloads the Title scene, so the game starts again from the chosen data. Each step runs from the
 * previous step's callback, and a blind overlay stays up until a result is reached.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 전반적인 계정 스위칭 관련된 처리를 담당하는 클래스
/// </summary>
public class GmChangeAccount : MonoBehaviour {

	#region singleton
    static GmChangeAccount mIns;
    /// <summary>
    /// The instance is created on first access on a new GameObject. OnDestroy clears it, so a later
    /// access creates a fresh one.
    /// </summary>
    public static GmChangeAccount Ins{
        get {
            if(mIns == null) {
                GameObject gmo = new GameObject("GmChangeAccount");
                mIns = gmo.AddComponent<GmChangeAccount>();
            }
            return mIns;
        }
    }

    void OnDestroy() {
        if(mIns == this) {
            mIns = null;
        }
    }
	#endregion

    public void GuestConnectToGooglePlay() {
        Login();
	}


	void Login() {
        UiBlindSocialConnect.Ins.BringIn();
        PGoogleGame.ins.Login((rbox) => SocialLogin_OnLogin(rbox));
	}
    /// <summary>
    /// On failure, only the blind is dismissed and the error shown; saveLock is not touched. On
    /// success, saving is locked before the cloud load so no save can run while the data is
    /// compared.
    /// </summary>
    void SocialLogin_OnLogin(PResult rbox) {
        if (rbox.IsFail) {
            UiBlindSocialConnect.Ins.DissMiss();
            UiMsg.ins.BringIn(rbox.ErrorMesage + "\n" + Msg.GOOGLE_PLAY_LOGIN_FAIL_GUIDE, null, EMessageType.JustYes);
            return;
        } else {
            SaveManager.ins.saveLock = true;
            CompaireData();
        }
	}

    void CompaireData() {
        GmSocial.LoadGameData((result) => CompaireData_OnLoadCloudData(result));
    }
    /// <summary>
    /// When the cloud load fails, the mode is still set to Google Play and saving is unlocked
    /// again.
    /// </summary>
    void CompaireData_OnLoadCloudData(PResult result) {
        if (result.Result) {
            CompaireData_Now((byte[])result.ExtraData);
        } else {
            UiBlindSocialConnect.Ins.DissMiss();
            LoginHelper.Mode = LoginMode.GOOGLE_PLAY;
            SaveManager.ins.saveLock = false;
            UiMsg.ins.BringIn(result.ErrorMesage, null, EMessageType.JustYes);
            return;
        }
    }

    void CompaireData_Now(byte[] dataBuffer) {
        // Current progress is saved while saveLock is set, and then the cloud buffer is loaded
        // into a separate kit for comparison.
        SaveManager.ins.Save(false, true);                      //이떈 저장만하고 끝난다
        //불러와서 비교한다.
        PSaveKit kit = new PSaveKit();
        PSaveKit nowKit = SaveManager.ins.data;
        kit.Load(dataBuffer);
        // An empty cloud save is resolved as guest data without asking the player.
        if (kit.IsEmptyData) {
            CompaireData_Now_Result(LoginMode.GUEST);
        } else {
            int cloudLevel = UserLevel.GetLevel(kit);
            int guestLevel = UserLevel.GetLevel(nowKit);
            TimeSpan spCloudPlayTime = PlayerInfo.GetTotalPlayTime(kit);
            TimeSpan spGuestPlayTime = PlayerInfo.GetTotalPlayTime(nowKit);
            // The loaded kit's values go to the cloud label and the current data's to the guest
            // label.
            UiAskResolveDataConflict.Ins.SetGuest(guestLevel, spGuestPlayTime);
            UiAskResolveDataConflict.Ins.SetCloud(cloudLevel, spCloudPlayTime);
            UiAskResolveDataConflict.Ins.BringIn((mode) => CompaireData_Now_Result(mode));
        }
    }

    //모든 데이터비교가 완료
    void CompaireData_Now_Result(LoginMode mode){
        //모두 데이터가 처리되었고 로그인 방식이 지정되었다.
        UiBlindSocialConnect.Ins.DissMiss();

        // The login mode becomes Google Play whichever data the player chose.
        LoginHelper.Mode = LoginMode.GOOGLE_PLAY;

        // With guest data, saving is unlocked and the local state is saved. With cloud data,
        // saveLock stays set until the Title scene loads.
        if(mode == LoginMode.GUEST) {
            //원래 게스트 저장
            SaveManager.ins.saveLock = false;
            SaveManager.ins.Save(false, false);                      //이떈 저장만하고 끝난다
        }else if(mode == LoginMode.GOOGLE_PLAY || mode == LoginMode.GAME_CENTER) {
           //클라우드 저장 타이틀 로드
            GoToTitle();
        }
    }

    /// <summary>
    /// Auto save and the radio are stopped before the scene change.
    /// </summary>
    void GoToTitle(){
        SaveManager.ins.StopAutoSave();
        Radio.ins.StopRadio();
        SceneManager.LoadScene("Title");
    }
    void GoToTitleByErrorCode27(ResultBox rbox){
        SaveManager.ins.Save(false, true);
        GoToTitle();
    }
}
