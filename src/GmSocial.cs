/*
 * A static facade over PGoogleGame for login state, cloud save and load, leaderboards and rank
 * download. The download converts the raw service result into PRank entries for the player and for
 * the listed rankers. The download callback is kept in a static field until the service responds.
 */
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine;
using System;

/// <summary>
/// One leaderboard row; OriginalData keeps the source IScore.
/// </summary>
public class PRank {
    public int Rank;
    public string Id;
    public string Name;//realname
    public object OriginalData;
}

public class GmSocial {
    #region Common


    /// <summary>
    /// A second download started before the first returns replaces this callback, so only the newer
    /// caller is notified.
    /// </summary>
    static System.Action<PResult> mOnDownloadSocialRank;

	public static void Ready() {
        PGoogleGame.Ready();
	}

    static System.Action<PResult> ml;

    #endregion

    #region Google Play Service

    public static string PlayerId {
        get{ return PGoogleGame.ins.playerId; }
    }

    public static bool IsLogin {
        get { return PGoogleGame.ins.IsLogin; }
    }

    public static void LogOut() {
        PGoogleGame.ins.LogOut();
    }

    public static void SaveGameData(System.Action<PResult> onSave, byte[] byteData, TimeSpan spTotalPlayedTime) {
        PGoogleGame.ins.SaveGameData(onSave, byteData, spTotalPlayedTime);
    }

    public static void LoadGameData(System.Action<PResult> onFinish) {
        PGoogleGame.ins.LoadGameData(onFinish);
    }

    public static void ShowLeaderBoardUI() {
        PGoogleGame.ins.ShowLeaderBoardUI();
    }

    public static void UpdateLeaderBoard() {
        PGoogleGame.ins.UpdateGoogleLeaderBoard();
    }

    /// <summary>
    /// In guest mode the call fails at once with the message "dev" and never contacts the service.
    /// </summary>
    public static void DownloadSocialRank(System.Action<PResult>onFinish) {
        mOnDownloadSocialRank = onFinish;
        if (GameSetting.IsGeust) {
            var result = new PResult();
            result.SetFail(0, "dev");
            PResult.Toss(onFinish, result);
        } else {
            PGoogleGame.ins.DownloadSocialRank((result) => DownloadSocialRank_Result(result));
        }
    }

    public static void DownloadSocialRank_Result(PResult result) {
        if (!result.Result) {
            PResult.Toss(mOnDownloadSocialRank, result);
        } else {
            // ExtraData is expected to hold the player's own score, the array of ranker scores and
            // a map from user id to nickname.
            object[] extraData = (object[])result.ExtraData;
            IScore rank = (IScore)extraData[0];
            IScore[] rankScoreArray = (IScore[])extraData[1];
            Dictionary<string, string> dicNickname = (Dictionary<string, string>)extraData[2];

            PRank pRank = new PRank();
            pRank.Id = rank.userID;
            pRank.Rank = rank.rank;
            if (dicNickname.ContainsKey(pRank.Id)) {
                pRank.Name = dicNickname[pRank.Id];
            } else{
                // A missing nickname for the player falls back to "dev", but a missing nickname
                // for any listed ranker fails the whole download.
                pRank.Name = "dev";
            }
            pRank.OriginalData = rank;


            List<PRank> list = new List<PRank>();
            for (int i = 0; i < rankScoreArray.Length; i++) {
                PRank ranker = new PRank();
                ranker.Id = rankScoreArray[i].userID;
                ranker.Rank = rankScoreArray[i].rank;
                if (!dicNickname.ContainsKey(ranker.Id)) {
                    result.SetFail(0, Msg.RANKING_INFOMATION_INCOREECT);
                    PResult.Toss(mOnDownloadSocialRank, result);
                    return;
                }
                ranker.Name = dicNickname[ranker.Id];
                ranker.OriginalData = rankScoreArray[i];

                list.Add(ranker);
            }

            // ExtraData is replaced with the player's PRank followed by the list of ranker PRanks.
            extraData = new object[2];
            extraData[0] = pRank;
            extraData[1] = list;
            result.ExtraData = extraData;
            PResult.Toss(mOnDownloadSocialRank, result);
        }
    }
    #endregion

}
