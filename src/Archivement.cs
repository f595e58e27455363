/*
 * Tracks the achievement indices listed in Const. Each achievement has a sequence of step goals
 * from DicAchivement, and two dictionaries hold its current step and a completion flag; Init loads
 * them and Save writes them. For each achievement that is neither finished nor waiting to be
 * claimed, AddEvent attaches a checker to a game event on Monster, Ship or PlayerInfo and runs it
 * once straight away. When the current step's goal is met, the checker detaches itself and marks
 * the achievement complete, which raises onComplete. GainReward then reports to Google Play Games,
 * advances the step, clears the flag and attaches the checker again for the next goal. Init must
 * run after the Monster, Ship and PlayerInfo singletons exist, because AddEvent dereferences them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class Archivement : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake; OnDestroy clears it only while it still points to this instance, so
    /// an older instance being destroyed cannot clear a newer one.
    /// </summary>
    public static Archivement ins { get; private set; }
    void Awake()
    {
        ins = this;
    }

    void OnDestroy()
    {
        if (ins == this)
        {
            ins = null;
        }
        // Detaches every checker so the event sources stop calling into a destroyed component;
        // each source is null-checked because it may already be gone.
        RevEvent();
    }

    /// <summary>
    /// Current 1-based step per achievement index: step N uses goals[N - 1]. A step greater than
    /// goals.Length means every step has been claimed.
    /// </summary>
    Dictionary<int, int> mDicStep = new Dictionary<int, int>();
    /// <summary>
    /// True from the moment the current step's goal is met until GainReward claims it and resets
    /// the flag to false.
    /// </summary>
    Dictionary<int, bool> mDicComplete = new Dictionary<int, bool>();

    public void Init(PSaveKit data)
    {
        // A fresh save with no stored data starts with empty dictionaries, so every achievement
        // begins at step 1 and incomplete.
        mDicStep = data.GetObject<Dictionary<int, int>>(DataKey.Achivement_Step, new Dictionary<int, int>());
        mDicComplete = data.GetObject<Dictionary<int, bool>>(DataKey.Achivement_Complete, new Dictionary<int, bool>());

        // Subscribing comes after loading because AddEvent decides what to attach from the loaded
        // step and completion state.
        AddEvent();
    }

    public void Save(PSaveKit data, bool inbound)
    {
        data.SetObject(DataKey.Achivement_Step, mDicStep);
        data.SetObject(DataKey.Achivement_Complete, mDicComplete);
    }    

    /// <summary>
    /// onComplete receives the achievement index when a goal is met; onGainReward fires after a
    /// successful claim.
    /// </summary>
    public Action<int> onComplete;
    public Action onGainReward;

    void AddEvent()
    {
        foreach( var kv in DicAchivement.dicData )
        {
            // Registration is driven by DicAchivement entries; an index that has no case in the
            // switch below gets no checker.
            AddEvent(kv.Value.index);
        }
    }

    void AddEvent(int index)
    {
        // A finished achievement has no further goal to watch, and a completed but unclaimed one
        // must wait, so no checker is attached in either case; GainReward calls this again after
        // the step advances.
        if (IsFinish(index))
        {
            return;
        }
        if (IsComplete(index))
        {
            return;
        }

        switch (index)
        {
            case Const.ACHIVEMENT_INDEX_STAGE_CLEAR:
                Monster.ins.onChanged += ActionStageAt;
                // Each checker runs once right after subscribing, so progress made before
                // subscribing (for example, a loaded save already past the goal) completes at
                // once.
                ActionStageAt();
                break;
            case Const.ACHIVEMENT_INDEX_LEVEL_UP:
                Ship.ins.onChangedIndex += ActionShipIndexChanged;
                ActionShipIndexChanged();
                break;
            case Const.ACHIVEMENT_INDEX_SPIN_SPEED:
                Ship.ins.spinObject.onOneSpin += ActionSpinSpeedCheck;
                ActionSpinSpeedCheck();
                break;
            case Const.ACHIVEMENT_INDEX_TROOPER_GET:
                PlayerInfo.Ins.onBuyTrooer += ActionCheckBuyTrooper;
                ActionCheckBuyTrooper();
                break;
            case Const.ACHIVEMENT_INDEX_TROOPER_LEVEL_100:
                PlayerInfo.Ins.onUpgradeTrooper += ActionCheckTrooperLevel100;
                ActionCheckTrooperLevel100();
                break;
            case Const.ACHIVEMENT_INDEX_TROOPER_LEVEL_500:
                PlayerInfo.Ins.onUpgradeTrooper += ActionCheckTrooperLevel500;
                ActionCheckTrooperLevel500();
                break;
            case Const.ACHIVEMENT_INDEX_TROOPER_LEVEL_1000:
                PlayerInfo.Ins.onUpgradeTrooper += ActionCheckTrooperLevel1000;
                ActionCheckTrooperLevel1000();
                break;
            case Const.ACHIVEMENT_INDEX_SKILL_GET_ALL:
                PlayerInfo.Ins.onBuySkill += ActionBuySkill;
                ActionBuySkill();
                break;
            case Const.ACHIVEMENT_INDEX_SKILL_MASTER_ALL:
                PlayerInfo.Ins.onUpgradeSkill += ActionUpgradeSkill;
                ActionUpgradeSkill();
                break;
            case Const.ACHIVEMENT_INDEX_MONSTER_KILL_COUNT:
                PlayerInfo.Ins.onChangedMonsterKill += ActionMonsterKillCount;
                ActionMonsterKillCount();
                break;
            case Const.ACHIVEMENT_INDEX_STAR_GET:
                PlayerInfo.Ins.onChangedStarGetCount += ActionStarGetCount;
                ActionStarGetCount();
                break;
            case Const.ACHIVEMENT_INDEX_INBOUND_COUNT:
                PlayerInfo.Ins.onChangedInboundCount += ActionInboundCount;
                ActionInboundCount();
                break;
        }
    }

    void RevEvent()
    {
        // Each source is null-checked because it may be destroyed before this component. Removing
        // a delegate that was never added does nothing in C#, so every handler is removed without
        // tracking which were attached.
        if( Monster.ins != null )
        {
            Monster.ins.onChanged -= ActionStageAt;
        }
        if (Ship.ins != null)
        {
            Ship.ins.onChangedIndex -= ActionShipIndexChanged;
        }
        if (Ship.ins != null && Ship.ins.spinObject != null)
        {
            Ship.ins.spinObject.onOneSpin -= ActionSpinSpeedCheck;
        }
        if (PlayerInfo.Ins != null)
        {
            PlayerInfo.Ins.onBuyTrooer -= ActionCheckBuyTrooper;
            PlayerInfo.Ins.onUpgradeTrooper -= ActionCheckTrooperLevel100;
            PlayerInfo.Ins.onUpgradeTrooper -= ActionCheckTrooperLevel500;
            PlayerInfo.Ins.onUpgradeTrooper -= ActionCheckTrooperLevel1000;
            PlayerInfo.Ins.onBuySkill -= ActionBuySkill;
            PlayerInfo.Ins.onUpgradeSkill -= ActionUpgradeSkill;
            PlayerInfo.Ins.onChangedMonsterKill -= ActionMonsterKillCount;
            PlayerInfo.Ins.onChangedStarGetCount -= ActionStarGetCount;
            PlayerInfo.Ins.onChangedInboundCount -= ActionInboundCount;
        }
    }

    public bool IsComplete(int index)
    {
        // An index that was never stored counts as not complete.
        if (mDicComplete.ContainsKey(index) == false)
        {
            return false;
        }
        return mDicComplete[index];
    }

    // 스테이지 클리어
    void ActionStageAt()
    {
        int index = Const.ACHIVEMENT_INDEX_STAGE_CLEAR;
        int step = GetStep(index);
        int goal = GetGoal(index, step);

        // Each checker reads the goal for the current step and, on reaching it, unsubscribes
        // before calling Complete, so it fires once per step.
        if (Monster.ins.lastestIndex >= goal)
        {
            Monster.ins.onChanged -= ActionStageAt;
            Complete(index);
        }
    }

    // 배틀선 레벨업
    void ActionShipIndexChanged()
    {
        int index = Const.ACHIVEMENT_INDEX_LEVEL_UP;
        int step = GetStep(index);
        int goal = GetGoal(index, step);

        // The ship's spinAtkIndex is compared with the goal.
        int curShipIndex = Ship.ins.spinAtkIndex;
        if (curShipIndex >= goal)
        {
            Ship.ins.onChangedIndex -= ActionShipIndexChanged;
            Complete(index);
        }
    }

    // 회전속도 증가
    void ActionSpinSpeedCheck()
    {
        int index = Const.ACHIVEMENT_INDEX_SPIN_SPEED;
        int step = GetStep(index);
        int goal = GetGoal(index, step);

        // The absolute value makes either spin direction count. For example, curSpinPerSec -125
        // gives 125 / 6 = 20.83, truncated to 20.
        int sec = (int)(Mathf.Abs(Ship.ins.spinObject.curSpinPerSec) / 6.0f);
        if (sec >= goal)
        {
            Ship.ins.spinObject.onOneSpin -= ActionSpinSpeedCheck;
            Complete(index);
        }
    }

    // 대원을 구매
    void ActionCheckBuyTrooper()
    {
        int index = Const.ACHIVEMENT_INDEX_TROOPER_GET;
        int step = GetStep(index);
        int goal = GetGoal(index, step);

        // Here the step goal is passed to HasTrooper as an argument instead of being compared with
        // a count.
        if (PlayerInfo.Ins.HasTrooper(goal))
        {
            PlayerInfo.Ins.onBuyTrooer -= ActionCheckBuyTrooper;
            Complete(index);
        }
    }

    // 100 레벨 달성
    void ActionCheckTrooperLevel100()
    {
        int index = Const.ACHIVEMENT_INDEX_TROOPER_LEVEL_100;
        int step = GetStep(index);
        int goal = GetGoal(index, step);

        // The value GetTrooperCountOfLevel returns for 100 is compared with the step goal; the 500
        // and 1000 checkers below follow the same pattern.
        int count = PlayerInfo.Ins.GetTrooperCountOfLevel(100);
        if (count >= goal)
        {
            PlayerInfo.Ins.onUpgradeTrooper -= ActionCheckTrooperLevel100;
            Complete(index);
        }
    }

    // 500 레벨 달성
    void ActionCheckTrooperLevel500()
    {
        int index = Const.ACHIVEMENT_INDEX_TROOPER_LEVEL_500;
        int step = GetStep(index);
        int goal = GetGoal(index, step);

        int count = PlayerInfo.Ins.GetTrooperCountOfLevel(500);
        if (count >= goal)
        {
            PlayerInfo.Ins.onUpgradeTrooper -= ActionCheckTrooperLevel500;
            Complete(index);
        }
    }

    // 1000 레벨 달성
    void ActionCheckTrooperLevel1000()
    {
        int index = Const.ACHIVEMENT_INDEX_TROOPER_LEVEL_1000;
        int step = GetStep(index);
        int goal = GetGoal(index, step);

        int count = PlayerInfo.Ins.GetTrooperCountOfLevel(1000);
        if( count >= goal)
        {
            PlayerInfo.Ins.onUpgradeTrooper -= ActionCheckTrooperLevel1000;
            Complete(index);
        }
    }

    // 스킬 모두 구매
    void ActionBuySkill()
    {
        int index = Const.ACHIVEMENT_INDEX_SKILL_GET_ALL;
        int step = GetStep(index);
        int goal = GetGoal(index, step);

        // Completion here depends only on HasSkillAll, not on the step goal.
        if(PlayerInfo.Ins.HasSkillAll())
        {
            PlayerInfo.Ins.onBuySkill -= ActionBuySkill;
            Complete(index);
        }
    }

    // 스킬 달인 달성
    void ActionUpgradeSkill()
    {
        int index = Const.ACHIVEMENT_INDEX_SKILL_MASTER_ALL;
        int step = GetStep(index);
        int goal = GetGoal(index, step);

        // Completion depends only on AllSkillMaster, the same way.
        if( PlayerInfo.Ins.AllSkillMaster())
        {
            PlayerInfo.Ins.onUpgradeSkill -= ActionUpgradeSkill;
            Complete(index);
        }
    }

    // 몬스터 다수 처치
    void ActionMonsterKillCount()
    {
        int index = Const.ACHIVEMENT_INDEX_MONSTER_KILL_COUNT;
        int step = GetStep(index);
        int goal = GetGoal(index, step);

        if(PlayerInfo.Ins.monsterKillCount >= goal )
        {
            PlayerInfo.Ins.onChangedMonsterKill -= ActionMonsterKillCount;
            Complete(index);
        }
    }

    // 별 획득
    void ActionStarGetCount()
    {
        int index = Const.ACHIVEMENT_INDEX_STAR_GET;
        int step = GetStep(index);
        int goal = GetGoal(index, step);

        if(PlayerInfo.Ins.meteorGetCount >= goal)
        {
            PlayerInfo.Ins.onChangedStarGetCount -= ActionStarGetCount;
            Complete(index);
        }
    }

    // 인보잉 횟수 도달
    void ActionInboundCount()
    {
        int index = Const.ACHIVEMENT_INDEX_INBOUND_COUNT;
        int step = GetStep(index);
        int goal = GetGoal(index, step);

        if( PlayerInfo.Ins.inboundCount >= goal )
        {
            PlayerInfo.Ins.onChangedInboundCount -= ActionInboundCount;
            Complete(index);
        }
    }

    void Complete(int index)
    {
        // The flag is set before notifying, so listeners calling HaveReward already see this
        // achievement as claimable.
        SetComplete(index, true);
        PUtil.Toss(onComplete, index);
    }

    // 스텝 확인하려면 선순차만 완수를 체크하면됨
    public bool IsFinish(int index)
    {
        var data = DicAchivement.Data(index);
        var goals = data.goals;
        int maxStep = goals.Length;
        int step = GetStep(index);

        if (step > maxStep)
        {
            return true;
        }
        return false;
    }

    void StepUp(int index)
    {
        // A missing index starts at 0 and becomes 1. In GainReward, GetStep has already stored the
        // entry, so claiming step 1 moves it to 2.
        if (!mDicStep.ContainsKey(index))
        {
            mDicStep.Add(index, 0);
        }
        mDicStep[index]++;
    }

    int CompleteStep(int index)
    {
        return 1;
    }

    public int GetStep(int index)
    {
        if (!mDicStep.ContainsKey(index))
        {
            // Reading also writes: an unseen index is stored as step 1, and that entry is saved
            // later.
            mDicStep.Add(index, 1);
        }
        return mDicStep[index];
    }

    // 보상의 수량만 반환. 개별 서비스로 해서 보상을 받도록
    public int GetReward(int index)
    {
        int step = GetStep(index);
        var data = DicAchivement.Data(index);
        // Indexing with step - 1 throws once the step exceeds rewardValues.Length, so callers
        // check IsFinish first.
        return data.rewardValues[step - 1]; 
    }
    // 보상의 수량만 반환. 개별 서비스로 해서 보상을 받도록
    public int GetReward(int index, int step)
    {
        var data = DicAchivement.Data(index);
        return data.rewardValues[step - 1];
    }

    // gold라면 배틀함선 골드 생산
    public BigInt GetGoldReward(int index)
    {
        int step = GetStep(index);
        return GetGoldReward(index, step);
    }
    // gold라면 배틀함선 골드 생산
    public BigInt GetGoldReward(int index, int step)
    {
        var data = DicAchivement.Data(index);
        if (data.rewardType == "gold")
        {
            // Only "gold" rewards scale with the current monster gold. For example, monsterGold
            // 500 and a reward value of 3 give 1500; any other reward type returns 0.
            return Monster.ins.monsterGold * GetReward(index, step);
        }
        else
        {
            return new BigInt(0);
        }
    }

    public int GetGoal(int index)
    {
        int step = GetStep(index);
        return GetGoal(index, step);
    }
    public int GetGoal(int index, int step)
    {
        var data = DicAchivement.Data(index);
        // Like GetReward, this throws for a finished achievement, whose step is goals.Length + 1.
        return data.goals[step - 1];
    }

    public bool HaveReward()
    {
        // True if any stored flag is true; finished status is not checked here.
        foreach( var kv in mDicComplete )
        {
            if( kv.Value == true )
            {
                return true;
            }
        }
        return false;
    }

    public bool HaveReward(int index)
    {
        // Claimable only while steps remain and the current step's goal has been met.
        if( IsFinish(index) == false )
        {
            if( IsComplete(index) )
            {
                return true;
            }
        }
        return false;
    }

    void SetComplete(int index, bool b)
    {
        if (mDicComplete.ContainsKey(index) == false)
        {
            mDicComplete.Add(index, b);
        }
        else
        {
            mDicComplete[index] = b;
        }
    }

    public ResultBox GainReward(int index)
    {
        var result = new ResultBox();
        if (IsFinish(index))
        {
            // Checks run in order: finished, then not yet met, then no reward. Each failure
            // returns its own message.
            result.SetFail(GameResult.Fail, Msg.ACHIEVEMENT_ALREADY_FINISH);
            return result;
        }
        if(IsComplete(index) == false)
        {
            result.SetFail(GameResult.Fail, Msg.ACHIEVEMENT_LACK_OF_CONDITIONS);
            return result;
        }
        if (HaveReward(index) == false)
        {
            result.SetFail(GameResult.Fail, Msg.ACHIEVEMENT_NO_REWARD);
            return result;
        }

        InfoAchivement info = DicAchivement.Data(index);
        int step = GetStep(index);

        // The report uses the step being claimed, before StepUp. StepUp must run before
        // SetComplete(false) and AddEvent so the re-subscription targets the next goal; if that
        // was the final step, IsFinish makes AddEvent attach nothing.
        Send_GoogleAchivement(info, step);
        StepUp(index);
        SetComplete(index, false);
        AddEvent(index);

        result.SetSuccess(GameResult.Success);
        PUtil.Toss(onGainReward);
        return result;
    }

    private void Send_GoogleAchivement(InfoAchivement info, int step)
    {
        int index = info.index;
        if( info.haveStep)
        {
            // Stepped achievements are incremented by CompleteStep's result, which is 1 per claim;
            // others are unlocked outright.
            PGoogleGame.ins.IncrementAchievement(info.googleCode, CompleteStep(index));
        }
        else
        {
            PGoogleGame.ins.CompleteAhievement(info.googleCode);
        }
    }

    private float Progress(InfoAchivement info, int step)
    {
        if (info.haveStep)
        {
            int steps = info.goals.Length;
            // For example, step 2 of 4 goals gives 50. Achievements without steps report 100.
            return ((float)step / steps)*100.0f;
        }
        return 100;
    }
}
