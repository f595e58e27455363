/*
 * Computes an offline gold reward from the time saved at the last save. Init parses that time and
 * derives a reward per minute away, capped at one day. Absences of up to six hours are flagged for
 * a double reward, and UiHomework is shown when the reward is positive. CompleteGain clears the
 * reward and blocks further calculation for the rest of the run.
 */
using UnityEngine;
using System;
using System.Globalization;

public class Homework : MonoBehaviour {
    DateTime mLastQuitDateTime;

    /// <summary>이전에 깬 스테이지 몬스터 골드 1%</summary>
    public BigInt rewardGold;

    /// <summary>6시간 이내의 플레이는 2배획득</summary>
    public bool isDoubleGain;

    #region singleton

    public static Homework ins {
        get;
        private set;
    }

    void Awake() {
        ins = this;
    }

    void OnDestroy() {
        if (ins == this) {
            ins = null;
        }
    }

    #endregion //싱글톤

    #region save & init

    public void Save(PSaveKit kit, bool inbound) {
        // The time is stored with the invariant culture so Init can parse it on any device locale.
        kit.SetString(DataKey.Homework, PRealDate.Time.ToString(CultureInfo.InvariantCulture));
    }

    public void Init(PSaveKit kit) {
        // When no time is stored, the current time is used, so the gap and the reward are zero.
        string strTime = kit.GetString(DataKey.Homework, PRealDate.Time.ToString(CultureInfo.InvariantCulture));
        mLastQuitDateTime = DateTime.Parse(strTime, CultureInfo.InvariantCulture);
        ProcessHomeworkReward();
    }
    #endregion

    #region Gain

    /// <summary>더블 보상일때 리워드 골드</summary>
    public BigInt rewardGoldDouble {
        get {
            if (isDoubleGain) {
                return rewardGold * 2;
            }else {
                return rewardGold;
            }
        }
    }

    void ProcessHomeworkReward() {
        if (mFinished) {
            return;
        }

        // The rate is one day's reward spread over 1440 minutes, with a minimum of 1. Example:
        // monsterGold 72 gives 7200/1440 = 5 per minute, and 3 hours away gives 900, doubled to
        // 1800.
        BigInt monsterReward = Monster.ins.monsterGold * 100;        // 몬스터 리워드 *100
        BigInt rewardForMin = monsterReward / 1440;                     //  1분당 보상
        if (rewardForMin < 1) {
            rewardForMin = new BigInt(1);
        }
        TimeSpan gap = PRealDate.Time - mLastQuitDateTime;
        // Minutes are truncated. A saved time in the future gives a negative gap, so rewardGold is
        // not positive and no popup appears.
        int minGap = (int)gap.TotalMinutes;

        if (gap.TotalHours <= 6) {
            isDoubleGain = true;
        }else {
            isDoubleGain = false;
        }

        if (minGap > 1440) {
            minGap = 1440;
        }
        rewardGold = rewardForMin * minGap;

        if (rewardGold > 0) {
            UiHomework.ins.BringIn();
        }
    }

    //보상수령완료
    public void CompleteGain() {
        rewardGold = new BigInt(0);
        mFinished = true;
    }

    /// <summary>게임 시작당 획득하기 작업의 최종 완료 여부 flag</summary>
    public static bool mFinished = false;
    #endregion

}
