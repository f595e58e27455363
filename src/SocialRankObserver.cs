/*
 * Polls the social leaderboard on a timer and shows the rank popup when the player's rank has
 * changed, or on the first result of the session. Each check waits a first or a regular interval,
 * then downloads ranks. The result handler finds the nearest players above and below and schedules
 * the next check, even when the download fails. The last rank is saved and restored through
 * PSaveKit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SocialRankObserver : MonoBehaviour
{
    public int mShowCount = 0;
    /// <summary>
    /// Last rank seen; Const.NULL_RANKING means none yet, and the value persists across sessions.
    /// </summary>
    public int mLastestRank = Const.NULL_RANKING;
    public float mIntervalCheckingTimeFirst = 60.0f;
    public float mIntervalCheckingTime = 300.0f;

    public static SocialRankObserver Ins { get; private set; }
    void Awake() { Ins = this; }
    void OnDestroy() { if (Ins == this) Ins = null; }

    public void Init(PSaveKit kit)
    {
        mLastestRank = kit.GetInt(DataKey.SOCIAL_LASTEST_RANK, Const.NULL_RANKING);
    }

    public void Save(PSaveKit kit)
    {
        kit.SetInt(DataKey.SOCIAL_LASTEST_RANK, mLastestRank);
    }

    public void StartRankCheckRoutine()
    {
        // Stops any pending wait so that only one check loop runs.
        StopAllCoroutines();
        StartCoroutine(CheckPlayerRankRoutine());
    }

    IEnumerator CheckPlayerRankRoutine()
    {
        // mShowCount counts successful downloads, so only the wait before the first success uses
        // the shorter interval (60 s by default, then 300 s).
        if (mShowCount == 0)
        {
            yield return new WaitForSeconds(mIntervalCheckingTimeFirst);
        }
        else
        {
            yield return new WaitForSeconds(mIntervalCheckingTime);
        }


        ProcessPlayerRank();
    }

    // 별개로 즉시로 수행할 필요가 있을때 직접 호출해줌!
    public void ProcessPlayerRank()
    {
        // Cancels the scheduled wait; the result handler starts a new one.
        StopAllCoroutines();
        DownloadSocialRank();
    }

    void DownloadSocialRank()
    {
        GmSocial.UpdateLeaderBoard();

        GmSocial.DownloadSocialRank(DownloadSocialRank_Result);
    }

    void DownloadSocialRank_Result(PResult result)
    {
        if (result.Result)
        {
            // ExtraData is expected as an object array holding the player's PRank and then the
            // full list; any other shape throws on these casts.
            object[] info = (object[])result.ExtraData;

            PRank player = (PRank)info[0];
            List<PRank> allRanker = (List<PRank>)info[1];

            PRank upper = GetUpperRanker(player, allRanker);
            PRank low = GetLowRanker(player, allRanker);

            // 앱을 시작하고 처음 몇등 이었는지를 셋
            if(mLastestRank == Const.NULL_RANKING)
            {
                // With no stored rank the current rank is used, so the first result compares equal
                // and shows the popup only because mShowCount becomes 1.
                mLastestRank = player.Rank;
            }

            // 임시
            {
                mShowCount++;

                if (mLastestRank != player.Rank)
                {
                    // A changed rank, for example 12 to 9, shows the popup with the change.
                    UiSocialRank.Ins.BringIn(mLastestRank, player, upper, low);
                }
                else if(mShowCount == 1)
                {
                    UiSocialRank.Ins.BringIn(mLastestRank, player, upper, low);
                }
            }

            // Stored after the popup call so the next result is compared against this rank.
            mLastestRank = player.Rank;
        }

        StartRankCheckRoutine();
    }

    // If none -> return null.
    PRank GetUpperRanker(PRank player, List<PRank> allRanker)
    {
        PRank upper = null;

        // Allrank 가 상위 -> 하위 순인것을 전제로 한다.
        // Walked from the bottom, so the first one ranked above the player is the nearest.
        for (int i = allRanker.Count - 1; i >= 0; i--)
        {
            if (allRanker[i].Id == player.Id)       continue;

            // Entries tied with the player's rank count as neither above nor below.
            if (allRanker[i].Rank < player.Rank)
            {
                upper = allRanker[i];
                break;
            }
        }

        return upper;
    }

    PRank GetLowRanker(PRank player, List<PRank> allRanker)
    {
        // Walking from the start, the first entry with a larger rank number is returned; in a
        // best-to-worst list that is the nearest player below, and null when nobody ranks below.
        PRank low = null;

        for (int i = 0; i < allRanker.Count; i++)
        {
            if (allRanker[i].Id == player.Id) continue;

            if (allRanker[i].Rank > player.Rank)
            {
                low = allRanker[i];
                break;
            }
        }

        return low;
    }

}
