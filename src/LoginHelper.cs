using UnityEngine;

/// <summary>
/// GAME_CENTER,GOOGLE_PLAY,GUEST
/// </summary>
public enum LoginMode
{
    /// <summary>
    /// 지정되지 않은 상태.
    /// </summary>
    NULL,
    /// <summary>
    /// 손님 모드. (혼자 놀기)
    /// </summary>
    GUEST,
    /// <summary>
    /// 구글 플레이를 통한 로그인.
    /// </summary>
    GOOGLE_PLAY,
    /// <summary>
    /// 각 OS의 Game Center를 통한 로그인.
    /// </summary>
    GAME_CENTER,
}


public class LoginHelper
{
    const string KEY_LOGIN_MODE = "emcoskwMode";

    public const string SAVE_KEY = "guestwoemdo2dfa";

    /// <summary> Mode를 확인하기 위한 2중 Get 함수를 피한다.</summary>
    static LoginMode sModeCached = default(LoginMode);

    /// <summary> 로그인 모드 </summary>
    public static LoginMode ModeCached
    {
        get
        {
            // NULL also means "not loaded yet", so while the stored mode is NULL PlayerPrefs is
            // read on every access.
            if (sModeCached == LoginMode.NULL)
            {
                LoadLoginMode();
            }

            return sModeCached;
        }
    }

    static void LoadLoginMode()
    {
        string loginModeStr = PlayerPrefs.GetString(KEY_LOGIN_MODE, "NULL");
        sModeCached = ToLoginMode(loginModeStr);
    }


    /// <summary> 로그인 모드 </summary>
    public static LoginMode Mode
    {
        get
        {
            // Always rereads PlayerPrefs, unlike ModeCached.
            LoadLoginMode();
            return sModeCached;
        }
        set
        {
            sModeCached = value;
            PlayerPrefs.SetString(KEY_LOGIN_MODE, value.ToString());
        }
    }

    static LoginMode ToLoginMode(string loginModeStr)
    {
        switch (loginModeStr)
        {
            case "NULL": return LoginMode.NULL;
            case "GUEST": return LoginMode.GUEST;
            case "GOOGLE_PLAY": return LoginMode.GOOGLE_PLAY;
            case "GAME_CENTER": return LoginMode.GAME_CENTER;
            // Any unrecognised stored string is treated as GUEST, not NULL.
            default: return LoginMode.GUEST;
        }
    }


    /// <summary> 기기에 문서화되어 있는 게스트 데이터. </summary>
    public static byte[] GuestData
    {
        get
        {
            PSaveKit saveKit = new PSaveKit();
            saveKit.LoadFromPlayerPrefs(SAVE_KEY);
            return saveKit.ToByteArray();
        }
    }


    public static bool ExistGuestData()
    {
        PSaveKit saveKit = new PSaveKit();
        saveKit.LoadFromPlayerPrefs(SAVE_KEY);

        // Returns true only when the saved kit reports non-empty data.
        if (!saveKit.IsEmptyData)
            return true;

        return false;
    }

    /// <summary> 기기의 문서화된 게스트 데이터 삭제. </summary>
    public static void DeleteGuestData()
    {
        // Overwrites with an empty string instead of deleting the key, then writes PlayerPrefs to
        // disk at once.
        PlayerPrefs.SetString(SAVE_KEY, string.Empty);
        PlayerPrefs.Save();
    }

    public static void DeleteMode()
    {
        // Writes "NULL" to PlayerPrefs so later loads read it back as not set.
        Mode = LoginMode.NULL;
    }
}
