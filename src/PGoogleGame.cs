/*
 * Wraps Google Play Games sign-in, leaderboards, achievements and cloud saves behind one
 * component, created on first use under PCore.ins. Ready activates the Play Games platform with
 * saved games enabled. Cloud load and save sign in first when needed, then open the single save
 * slot and read or commit bytes, reporting each outcome through a PResult passed to PResult.Toss.
 * Failures from these steps use code 0 with a formatted message. The leaderboard download fetches
 * player-centered rows and resolves user names before delivering them in ExtraData.
 */
using System.Collections.Generic;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;

public class PGoogleGame : MonoBehaviour
{
    #region Instance
    static PGoogleGame mIns;
    public static PGoogleGame ins
    {
        get
        {
            if (mIns == null) { Ready(); }
            return mIns;
        }
    }

    public static void Ready()
    {
        if (null == mIns)
        {
            var thisObj = new GameObject("PGoogleGame");
            thisObj.transform.SetParent(PCore.ins.transform);
            mIns = thisObj.AddComponent<PGoogleGame>();

            // Initialization runs only when the instance is first created, so the platform is
            // configured once per instance.
            mIns.InitGooglePlay();
        }
    }
    void OnDestroy()
    {
        if (mIns == this)
        {
            mIns = null;
        }
    }
    #endregion

    Action<ResultBox> mOnLogin;
    Action<PResult> mOnLoadScore;

    #region Login - BasicFunction
    public bool IsLogin { get { return PlayGamesPlatform.Instance.IsAuthenticated(); } }
    void InitGooglePlay()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = false;
        // Activate makes Play Games the provider behind Social, which the Authenticate, LoadUsers,
        // ReportScore and UI calls below go through.
        PlayGamesPlatform.Activate();
    }


    public void Login(Action<PResult> onLogin)
    {
        var rbox = new PResult();
        // A user who is already authenticated gets an immediate success, without Authenticate
        // being called again.
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            rbox.SetSuccess();
            PResult.Toss(onLogin, rbox);
            return;
        }

        Social.localUser.Authenticate((bool success, string resultMsg) =>
        {
            if (success)
            {
                rbox.SetSuccess();
            }
            else
            {
                var msg = string.Format(Msg.GOOGLE_PLAY_LOGIN_FAIL, resultMsg);
                // A failure uses code 0 and inserts the platform's message into
                // GOOGLE_PLAY_LOGIN_FAIL.
                rbox.SetFail(0, msg);
            }
            PResult.Toss(onLogin, rbox);
        });
    }

    /// <summary>
    /// Signs in and, on success, calls LoadGameData again, which now passes its authentication
    /// check. A failed sign-in goes straight to the load callback.
    /// </summary>
    void LoginFirstForLoad(Action<PResult> onLoad)
    {
        Login(rbox =>
        {
            if (rbox.Result)
            {
                LoadGameData(onLoad);
            }
            else
            {
                PResult.Toss(onLoad, rbox);
            }
        });
    }

    #endregion

    #region LeaderBoard - Download

    public void DownloadSocialRank(Action<PResult> onLoadScore)
    {
        // Only one score callback is held, so overlapping requests deliver to the latest caller.
        mOnLoadScore = onLoadScore;
        // Requests up to five public, all-time rows of the monster-kill board, centered on the
        // player.
        PlayGamesPlatform.Instance.LoadScores(ID_MONSTER_KILL, LeaderboardStart.PlayerCentered, 5
        , LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, DownloadSocialRank_Result);
    }

    void DownloadSocialRank_Result(LeaderboardScoreData data)
    {
        var result = new PResult();
        if (data.Status == ResponseStatus.Success || data.Status == ResponseStatus.SuccessWithStale)
        {
            List<string> userIds = new List<string>();
            foreach (IScore score in data.Scores)
            {
                userIds.Add(score.userID);
            }

            // Names are looked up by id in a second request, and the result is delivered only
            // after that request returns.
            Social.LoadUsers(userIds.ToArray(), listUserName =>
            {
                result.SetSuccess();
                var dicUserName = new Dictionary<string, string>();
                foreach (var user in listUserName)
                {
                    dicUserName.Add(user.id, user.userName);
                }
                // ExtraData holds, in order, the player's own score, the score rows, and a
                // dictionary from user id to user name.
                result.ExtraData = new object[] { data.PlayerScore, data.Scores , dicUserName };
                PResult.Toss(mOnLoadScore,result);
            });
        }
        else
        {
            // On failure, the code is the status as an integer and the message is its name.
            result.SetFail((int)data.Status, data.Status.ToString());
            PResult.Toss(mOnLoadScore, result);
        }
    }
    #endregion

    #region Save - Load
    /// <summary>
    /// 클라우드 세이브 파일을 받아옵니다(로그인이 필요합니다.)
    /// </summary>
    public void LoadGameData(Action<PResult> onLoad)
    {
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            LoginFirstForLoad(onLoad);
            return;
        }

        var rbox = new PResult();
        ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;

        // A null saved-game client is reported with the login failure message.
        if (savedGame == null)
        {
            rbox.SetFail(0, Msg.GOOGLE_PLAY_LOGIN_FAIL);
            PResult.Toss(onLoad, rbox);
            return;
        }

        // Load and save both open the same slot, reading from cache or network and taking the
        // unmerged copy when versions conflict.
        savedGame.OpenWithAutomaticConflictResolution("defaultSave", DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseUnmerged, (status, game) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    ReadSavedGameData(game, onLoad);
                }
                else
                {
                    var msg = string.Format(Msg.GOOGLE_PLAY_META_X, status.ToString());
                    rbox.SetFail(0, msg);
                    PResult.Toss(onLoad, rbox);
                }
            });
    }

    void ReadSavedGameData(ISavedGameMetadata game, Action<PResult> onLoad)
    {
        var rbox = new PResult();
        ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;

        // The metadata must be present and open. Otherwise the read fails with
        // GOOGLE_PLAY_LOAD_FAIL.
        if (savedGame == null || game == null || !game.IsOpen)
        {
            rbox.SetFail(0, Msg.GOOGLE_PLAY_LOAD_FAIL);
            PResult.Toss(onLoad, rbox);
            return;
        }

        savedGame.ReadBinaryData(game, (status, data) =>
        {
            if (status == SavedGameRequestStatus.Success)
            {
                rbox.SetSuccess();
                // On success, ExtraData is the raw byte array read from the slot.
                rbox.ExtraData = data;
            }
            else
            {
                var msg = string.Format(Msg.GOOGLE_PLAY_LOAD_FAIL_X, status.ToString());
                rbox.SetFail(0, msg);
            }
            PResult.Toss(onLoad, rbox);
        });
    }


    /// <summary>
    /// Mirrors LoginFirstForLoad, carrying the bytes and play time through sign-in so SaveGameData
    /// can run again with them.
    /// </summary>
    void LoginFirstForSave(Action<PResult> onSaved, byte[] data, TimeSpan totalPlaytime)
    {
        Login(rbox =>
        {
            if (rbox.Result)
            {
                SaveGameData(onSaved, data, totalPlaytime);
            }
            else
            {
                PResult.Toss(onSaved, rbox);
            }
        });
    }

    /// <summary>
    /// 게임 데이터를 Google Drive에 저장합니다.
    /// </summary>
    public void SaveGameData(Action<PResult> onSaved, byte[] data, TimeSpan totalPlaytime)
    {
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            LoginFirstForSave(onSaved, data, totalPlaytime);
            return;
        }

        var rbox = new PResult();
        ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;

        if (savedGame == null)
        {
            rbox.SetFail(0, Msg.GOOGLE_PLAY_SAVE_FAIL);
            PResult.Toss(onSaved, rbox);
            return;
        }

        savedGame.OpenWithAutomaticConflictResolution("defaultSave", DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseUnmerged, (status, game) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    SaveSavedGameData(game, data, totalPlaytime, onSaved);
                }
                else
                {
                    string msg = string.Format(Msg.GOOGLE_PLAY_META_X, status.ToString());
                    rbox.SetFail(0, msg);
                    PResult.Toss(onSaved, rbox);
                }
            });
    }

    void SaveSavedGameData(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime, Action<PResult> onSaved)
    {
        var rbox = new PResult();
        ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;

        // As with reading, a missing client or closed metadata fails before any screenshot is
        // taken.
        if (savedGame == null || game == null || !game.IsOpen)
        {
            rbox.SetFail(0, Msg.GOOGLE_PLAY_SAVE_FAIL);
            PResult.Toss(onSaved, rbox);
            return;
        }

        // The screenshot's PNG bytes become the cover image. The texture is destroyed once they
        // are encoded, because the builder is given only the bytes.
        var cover = Screenshot();
        var update = new SavedGameMetadataUpdate.Builder();
        update = update.WithUpdatedPlayedTime(totalPlaytime)
                        .WithUpdatedDescription("Saved game at " + PRealDate.Time)
                        .WithUpdatedPngCoverImage(cover.EncodeToPNG());
        Destroy(cover);

        var metaUpdate = update.Build();
        // CommitUpdate writes the bytes together with the new played time, description and cover
        // in one request.
        savedGame.CommitUpdate(game, metaUpdate, savedData, (status, committedGame) =>
        {
            if (status == SavedGameRequestStatus.Success)
            {
                rbox.SetSuccess();
            }
            else
            {
                var msg = string.Format(Msg.GOOGLE_PLAY_SAVE_FAIL_X, status.ToString());
                rbox.SetFail(0, msg);
            }
            PResult.Toss(onSaved, rbox);
        });
    }

    Texture2D Screenshot()
    {
        // The texture holds the screen's width by 700/1024 of it, read from the bottom left corner:
        // 1080 wide gives 738 high.
        int height = Screen.width * 700 / 1024;
        var texture2d = new Texture2D(Screen.width, height);
        texture2d.ReadPixels(new Rect(0, 0, Screen.width, height), 0, 0);
        return texture2d;
    }
    #endregion

    #region Login - BasicFunction
    public void LogOut()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            PlayGamesPlatform.Instance.SignOut();
        }
    }
    #endregion

    #region Achievement
    public void IncrementAchievement(string googleCode, int completeStep)
    {
        // Adds completeStep steps. The callback ignores the outcome, so callers learn nothing of
        // success or failure.
        PlayGamesPlatform.Instance.IncrementAchievement(googleCode, completeStep, done =>
        {

        });
    }

    public void CompleteAhievement(string googleCode)
    {
        // Progress 100 marks the achievement complete. As with increments, the outcome is
        // discarded.
        PlayGamesPlatform.Instance.ReportProgress(googleCode, 100.0f, done =>
        {

        });
    }

    public void ShowAchivementUI()
    {
        Social.ShowAchievementsUI();
    }
    #endregion

    #region LeaderBoard - Show UI
    public void ShowLeaderBoardUI()
    {
        // Current scores are sent before the board is shown.
        UpdateGoogleLeaderBoard();
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Board identifiers passed to ReportScore. Only ID_MONSTER_KILL is also used for the download.
    /// </summary>
    public const string ID_MONSTER_KILL = "YOUR_LEADERBOARD_ID_MONSTER_KILL";
    public const string ID_JEWEL_GET = "YOUR_LEADERBOARD_ID_JEWEL_GET";
    public const string ID_STAR_GET = "YOUR_LEADERBOARD_ID_STAR_GET";
    public const string ID_METEOR_GET = "YOUR_LEADERBOARD_ID_METEOR_GET";

    public void UpdateGoogleLeaderBoard()
    {
        // Scores are reported only when the cached login mode is one of these two. The four
        // ReportScore calls pass no callback, so their results are not observed.
        if (LoginHelper.ModeCached == LoginMode.GAME_CENTER || LoginHelper.ModeCached == LoginMode.GOOGLE_PLAY)
        {
            Social.ReportScore(PlayerInfo.Ins.monsterKillCount, ID_MONSTER_KILL, null);
            Social.ReportScore(DataCollector.ins.AmountJewel, ID_JEWEL_GET, null);
            Social.ReportScore(DataCollector.ins.AmountStar, ID_STAR_GET, null);
            Social.ReportScore(PlayerInfo.Ins.meteorGetCount, ID_METEOR_GET, null);
        }
    }
    #endregion

    /// <summary>
    /// Reads the signed-in user's id from the platform on every access.
    /// </summary>
    public string playerId { get { return PlayGamesPlatform.Instance.GetUserId(); } }
}
