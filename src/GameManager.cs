/*
 * Drives the main play loop. StartGame wires every subsystem from save data in a fixed order; then
 * each monster death flows through OnDeadMonster, which grants experience, gold and boss pieces,
 * picks the next monster index and switches between wave and boss modes. Boss mode is entered,
 * timed out, forced out or retried through methods that share Monster.ins flags such as bossFail
 * and isBossEndingEvent. The inbound path asks for confirmation, awards stars, saves, plays an
 * effect and reloads the Game scene, while inboundEvent and isBossEndingEvent keep it from
 * overlapping the boss ending sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only if it still points at this object, so destroying
    /// an older instance does not wipe a newer one.
    /// </summary>
    public static GameManager ins { get; private set; }

    /// <summary>
    /// Set when an inbound begins; BossEndingEventRoutine checks it and skips the boss ending
    /// sequence while it is true.
    /// </summary>
    public bool inboundEvent = false;
    

    public AudioClip clipDing;

    public bool isInboundEvent;


    void Awake()
    {
        ins = this;
    }

    void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    /// <summary>
    /// GameScene calls this only after tables, PlayerInfo and SaveManager are ready. PlayerInfo is
    /// initialized from save data before the star, trooper, ship and skill systems that read its
    /// fields.
    /// </summary>
    public void StartGame()
    {
        ItemNewMark.CleanEvent();

        PSoundManager.ins.volumeBgm = 0.5f;
        Controller.ins.SetSpinObject(Ship.ins.spinObject);
        Controller.ins.active = true;
        PlayerInfo.Ins.Init(SaveManager.ins.data);
        UserLevel.ins.Init(SaveManager.ins.data);
        UiLevel.ins.InitGauge();

        // Hero, Star 순서주의
        StarManager.ins.Init(SaveManager.ins.data);
        TrooperPassive.ins.Init(PlayerInfo.Ins.troopers);
        Ship.ins.Init(SaveManager.ins.data, PlayerInfo.Ins.shipIndex, PlayerInfo.Ins.spinnerIndex);
        SideWinder.ins.Init(PlayerInfo.Ins.inboundCount);

        AutoSpin70.ins.Init(SaveManager.ins.data);
        UiBlaster.ins.Init();

        UiBuff70AutoSpin.ins.Init();

        // 진행상황 플래그
        GameFlag.ins.Init(SaveManager.ins.data);

        InitMonster();

        RatingGame.Ins.Init(SaveManager.ins.data);
        TrooperManager.ins.Init(PlayerInfo.Ins.troopers);
        SkillManager.ins.Init(PlayerInfo.Ins.skillUsedTime, PlayerInfo.Ins.skillLevel);
        AdTimer.ins.Init(SaveManager.ins.data);
        NewMarkManager.ins.Init(SaveManager.ins.data);
        // Needs the current monster index set by Monster.Init above, because the background comes
        // from the DicEnemy row for that index.
        SetBackGroundImage();

        UiMenuBtns.ins.Init();
        UiMenu.ins.Init();
        UiTopMenu.ins.Init();
        UiStage.ins.Init();
        UiBossCall.ins.Init();

        UiSkill.Ins.Init(PlayerInfo.Ins.skillUsedTime);

        UiInfo.ins.UpdateDisplay();

        UiMissionComplete.ins.Init();
        // 업적
        Archivement.ins.Init(SaveManager.ins.data);
        UiArchivement.ins.Init();

        UiArchieveRewardMard.ins.Init();

        InitMeteor();

        DPSChecker.ins.Active();

        UiBossCall.ins.UpdateLanguage();

        // 보스몬스터 진입 체크
        if (Monster.ins.isBoss)
            EnterBossMode();

        DataCollector.ins.Init(SaveManager.ins.data);

        // fever
        FeverManager.ins.Init(SaveManager.ins.data);
        UiFever.ins.BringIn();
        FeverNoticeManager.ins.Init();
        PlanetManager.ins.Init();

        Homework.ins.Init(SaveManager.ins.data);
        BreakPingPongStick.ins.Init(SaveManager.ins.data);

        UpdateLeaderBoard();
        Radio.ins.PlayNext();
        TutorialManager.ins.Init();

        SocialRankObserver.Ins.Init(SaveManager.ins.data);
        SocialRankObserver.Ins.StartRankCheckRoutine();

        // Saving stays locked until every system above is initialized, and auto save starts only
        // afterwards, so no save captures a half-built state.
        SaveManager.ins.saveLock = false;
        SaveManager.ins.AutoSave();

        if (UiSpecialShop.ins.IsFirstRun)
            UiSpecialShop.ins.BringIn();
    
    }


    void OnChangedMonster()
    {
        SetBackGroundImage();
    }

    /// <summary>
    /// Order matters: the boss flag and index are read before the next-index step overwrites
    /// currentMonsterIndex, and gold is granted before that step as well. The defeated index is
    /// passed to the boss ending routine to name the stage.
    /// </summary>
    void OnDeadMonster()
    {
        // 경험치 획득
        UpdateExp(Monster.ins.maxHp);

        bool wasBossMonster = Monster.ins.isBoss;
        int wasMonsterIndex = Monster.ins.currentMonsterIndex;

        if (wasBossMonster)
        {
            CleanBossActionByDeath();

            // 피스 획득
            ProcessGivePiece(wasMonsterIndex);

            SocialRankObserver.Ins.ProcessPlayerRank();
        }


        // Gold 획득
        GiveGold(Monster.ins.currentMonsterIndex);

        // 다음몬스터 인덱스 설정.
        if (Monster.ins.bossFail)
            SetNextMonsterIndex_BossFail_Mode();
        else
            SetNextMonsterIndex_Normal_Mode();


        // 몬스터 교체
        if (!wasBossMonster)
        {
            // A normal kill swaps in the next monster at once; a boss kill hands the swap to
            // BossEndingEventRoutine.
            Monster.ins.StartChangeMonster(true);
        }
        else
        {
            StartCoroutine(BossEndingEventRoutine(wasMonsterIndex));
        }


        // 다음몬스터가 보스라면 보스타이머 활성화
        if (Monster.ins.isBoss)
            EnterBossMode();
    }

    /// <summary>
    /// Covers the screen for one second, marks the tutorial finished in PlayerInfo, then shows the
    /// tutorial UI.
    /// </summary>
    IEnumerator TutorialRoutine()
    {
        PUiSuperBlind.ins.BringIn(this.gameObject);

        yield return new WaitForSeconds(1f);

        PUiSuperBlind.ins.DissMiss(this.gameObject);

        PlayerInfo.Ins.finishedTutorial = true;

        UiTutorial.ins.BringIn();
    }

    void InitMonster()
    {
        // 핑퐁 튜토리얼을 완료했으면 핑퐁모드 허용
        if (GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_PINGPONG))
            Monster.ins.allowedFightPingpong = true;
        else
            Monster.ins.allowedFightPingpong = false;

        Monster.ins.nextMonsterIsPingpong = false;


        // Handlers are attached before Monster.Init, so any event it raises reaches them.
        Monster.ins.onChanged += OnChangedMonster;
        Monster.ins.onDead += OnDeadMonster;


        Monster.ins.Init(SaveManager.ins.data);
    }

    /// <summary>
    /// Plays the boss-clear sequence behind a screen blind. Spinning and inbound are locked through
    /// spinLock and isBossEndingEvent, Monster coroutines are stopped, the old monster is destroyed
    /// and the stage name is shown; then a new monster starts and the locks are released.
    /// </summary>
    IEnumerator BossEndingEventRoutine(int wasMonsterIndex)
    {
        // Skipped while an inbound is under way, since the inbound path takes over the screen and
        // reloads the scene.
        if (inboundEvent)
            yield break;

        // 가려 놓기
        PUiSuperBlind.ins.BringIn(this.gameObject);

        // 보스 엔딩 부유시작, 스핀시간 잠시 잠그기
        Ship.ins.spinObject.spinLock = true;
        Monster.ins.isBossEndingEvent = true;
        Monster.ins.StopAllCoroutines();

        yield return Monster.ins.DestroyCurrentMonsterRoutine();

        // 보스 클리어한곳 배경
        PObjectHolder.Get("BossClearEffectBG").SetActive(true);

        // side inbound effect
        yield return Ship.ins.InboundEffectRoutine();

        UiNewStage.ins.SetStageName(wasMonsterIndex);
        yield return UiNewStage.ins.BringInRoutine();

        yield return new WaitForSeconds(1f);

        // 몬스터 생성
        Monster.ins.StartChangeMonster(false);
        Ship.ins.spinObject.spinLock = false;
        Ship.ins.ResetForBossEndingEvent();

        PObjectHolder.Get("BossClearEffectBG").SetActive(false);

        yield return UiNewStage.ins.DissMissRoutine();

        Monster.ins.isBossEndingEvent = false;

        PUiSuperBlind.ins.DissMiss(this.gameObject);
    }

    /// <summary>
    /// After a failed boss, waves repeat within the current block of ten. The index climbs while
    /// its last digit is 8 or less, so 37 goes to 38, 38 goes to 39, and 39 stays 39, replaying
    /// that monster.
    /// </summary>
    void SetNextMonsterIndex_BossFail_Mode()
    {

        // 웨이브 몬스터
        if (Monster.ins.monsterIndexForBossFail % 10 <= 8)
            Monster.ins.monsterIndexForBossFail++;


        Monster.ins.currentMonsterIndex = Monster.ins.monsterIndexForBossFail;
    }

    /// <summary>
    /// Advances the main index, clamped to DicEnemy.MaxIndex. An index ending in 1 starts a new
    /// block and becomes the restart point after a boss failure: 30 goes to 31, and
    /// monsterIndexForBossFail becomes 31.
    /// </summary>
    public void SetNextMonsterIndex_Normal_Mode()
    {
        Monster.ins.monsterIndexForNomal++;

        if (Monster.ins.monsterIndexForNomal > DicEnemy.MaxIndex)
            Monster.ins.monsterIndexForNomal = DicEnemy.MaxIndex;

        if (Monster.ins.monsterIndexForNomal % 10 == 1)
            Monster.ins.monsterIndexForBossFail = Monster.ins.monsterIndexForNomal;

        Monster.ins.currentMonsterIndex = Monster.ins.monsterIndexForNomal;
    }

    void SetMonsterIndexForBoss()
    {
        Monster.ins.currentMonsterIndex = Monster.ins.monsterIndexForNomal;
    }

    void SetMonsterIndexForBossFail()
    {
        Monster.ins.currentMonsterIndex = Monster.ins.monsterIndexForBossFail;
    }

    /// <summary>
    /// Acts only after a failed boss. The boss index is still held in monsterIndexForNomal, so it
    /// is restored and the boss timer and UI start again.
    /// </summary>
    public void RetryBoss()
    {
        if (Monster.ins.bossFail)
        {
            SetMonsterIndexForBoss();

            Monster.ins.StartChangeMonster(false);
            EnterBossMode();
        }
    }

    /// <summary>
    /// Clears the failed flag and hides the boss UI after a boss kill; OnDeadMonster calls it
    /// before pieces and rank are processed.
    /// </summary>
    public void CleanBossActionByDeath()
    {
        Monster.ins.bossFail = false;

        // 보스타이머 중단
        BossTimer.ins.StopTimer();

        // 보스UI 사라짐
        UiBossTimer.ins.DissMiss();
        UiBossGauge.ins.DissMiss();
        UiBossCall.ins.DissMiss();
        UiBossWorning.ins.SuccessNotification();
    }

    /// <summary>
    /// Stops the timer and reports failure, then runs the same exit as a timeout.
    /// </summary>
    public void ExitBossModeByForce()
    {
        BossTimer.ins.StopTimer();
        UiBossWorning.ins.FailNotification();
        ExitBossModeByTimeOut();
    }

    /// <summary>
    /// Marks the boss as failed and drops back to the wave index, so OnDeadMonster then uses the
    /// boss-fail progression and the call button offers a retry.
    /// </summary>
    public void ExitBossModeByTimeOut()
    {
        Monster.ins.bossFail = true;

        UiBossTimer.ins.DissMiss();
        UiBossGauge.ins.DissMiss();
        UiBossWorning.ins.FailNotification();

        // 보스 도전 실패, 다시 웨이브 모드로 전환.
        SetMonsterIndexForBossFail();

        // 웨이브 몬스터 소환
        Monster.ins.StartChangeMonster(false);

        // Exit Change Btn
        UiBossCall.ins.ChangeBtnToTreTry();
    }

    void EnterBossMode()
    {
        // 보스타이머 시작
        BossTimer.ins.StartTimer();

        // UI 드러남
        UiBossTimer.ins.BringIn();
        UiBossGauge.ins.BringIn();
        UiBossCall.ins.BringIn();
        UiBossWorning.ins.StartNotification();
    }

    /// <summary>
    /// Draws a chance constant and a stage-section piece constant, then grants ceil(index × piece /
    /// (chance − 1)) pieces; for index 20, piece 2 and chance 11 that is ceil(40 / 10) = 4. A
    /// chance constant of exactly 35 grants nothing.
    /// </summary>
    void ProcessGivePiece(int index)
    {
        float dropChance = GetPieceDrop_ConstantPersent();
        float dropGetPeice = GetPieceDrop_ConstantPiece(index);

        if (dropChance == 35)
            return;

        int getPiece = Mathf.CeilToInt(index * dropGetPeice / (dropChance - 1));
        PlayerInfo.Ins.PlusPiece(getPiece);
        UiNoticeGet.ins.BringIn(getPiece);
    }

    /// <summary>
    /// Collects each row's persent value in enumeration order. The +1 turns the pool position
    /// returned by PUtil.GrabIndex into a table key, so keys must run 1, 2, 3 in that same order.
    /// </summary>
    float GetPieceDrop_ConstantPersent()
    {
        List<int> randomPool = new List<int>();

        foreach (KeyValuePair<int, InfoPieceDrop_Persent> pair in DicPieceDrop_Persent.dicData)
        {
            randomPool.Add(pair.Value.persent);
        }

        int delegateIndex = PUtil.GrabIndex(randomPool) + 1;

        return DicPieceDrop_Persent.Data(delegateIndex).constant;
    }

    /// <summary>
    /// Takes the first section, in enumeration order, whose stageLevel is at least the index, so
    /// rows must be in rising stageLevel. With sections at 50 and 100, index 70 picks the second;
    /// past the last section it falls back to key 1.
    /// </summary>
    float GetPieceDrop_ConstantPiece(int index)
    {
        // 스테이지인덱스 구간구하기
        int sectionKey = 1;
        foreach (KeyValuePair<int, InfoPieceDrop_Piece> pair in DicPieceDrop_Piece.dicData)
        {
            if (index <= pair.Value.stageLevel)
            {
                sectionKey = pair.Value.index;
                break;
            }
        }

        return DicPieceDrop_Piece.Data(sectionKey).constantPiece01;
    }


    void GiveGold(int _monsterIndex)
    {
        GiveGold(Monster.ins.monsterGold, Monster.ins.GetHitPos(), UnityEngine.Random.Range(5, 11));
    }

    /// <summary>
    /// Scales the current monster's gold by an integer multiplier. The BigInt overload below only
    /// plays UiCoinEffect with the amount and adds nothing to PlayerInfo itself.
    /// </summary>
    public BigInt CalGiveGold(int multi)
    {
        return Monster.ins.monsterGold * multi;
    }

    public void GiveGold(int multi, Vector3 pos, int emmit)
    {
        BigInt gold = CalGiveGold(multi);
        GiveGold(gold, pos, emmit);
    }

    public void GiveGold(BigInt gold, Vector3 pos, int emmit)
    {
        UiCoinEffect.ins.Play(pos, gold, emmit);
    }

    /// <summary>
    /// Jewels and stars, by contrast, are added to PlayerInfo here right after their UI effect
    /// starts.
    /// </summary>
    public void GiveJewl(int reward, Vector3 pos)
    {
        UiEffectHolder.ins.PlayUiEffectJewl(reward, pos);
        PlayerInfo.Ins.Jewel += reward;
    }

    public void GiveStar(int reward, Vector3 pos)
    {
        UiEffectHolder.ins.PlayUiEffectStar(reward, pos);
        PlayerInfo.Ins.Star += reward;
    }

    /// <summary>
    /// Does nothing unless GmCheck allows an inbound; otherwise it asks a yes/no question showing
    /// the stars on offer. OnInbound goes ahead only on yes and outside a boss ending sequence.
    /// </summary>
    public void InBound()
    {
        if (!GmCheck.canInbound)
            return;

        string message = string.Format(Msg.ASK_INBOUND, GmCalc.GetAbleStar(Monster.ins.lastestIndex));

        UiMsg.ins.BringIn(message, OnInbound, EMessageType.YesOrNo);
    }

    void OnInbound(ResultBox rbox)
    {
        if (rbox.isSuccess && !Monster.ins.isBossEndingEvent)
        {
            InBoundRoutine();
        }
    }

    /// <summary>
    /// Awards stars, counts the inbound, and spends one time machine if any, passing that fact to
    /// Save. It then locks spinning, covers the screen and halts auto save, so nothing else saves
    /// before OnSave_Inbound starts the effect.
    /// </summary>
    void InBoundRoutine()
    {

        inboundEvent = true;

        // 처리

        // 스타획득
        PlayerInfo.Ins.Star += GmCalc.GetAbleStar();

        // 인바운드 카운트 1회 증가
        PlayerInfo.Ins.inboundCount += 1;

        // 타임머신
        bool useTimeMachine = false;

        if (PlayerInfo.Ins.timeMacine > 0)
        {
            GameCore.ins.PlusTimeMachine(-1);
            useTimeMachine = true;
        }


        // 발사대 정지
        Ship.ins.spinObject.spinLock = true;

        // 화면 블라인
        PUiSuperBlind.ins.BringIn(this.gameObject);

        // 메뉴 스핀 정지
        UiMenu.ins.DissMissByBackey();

        // 저장 중 표시
        UiSaving.ins.BringIn(Msg.SAVING);

        // 자동저장 잠시 끄기
        SaveManager.ins.StopAutoSave();

        // 저장
        SaveManager.ins.Save(useTimeMachine, true, false, OnSave_Inbound);
    }

    void OnSave_Inbound(PResult rbox)
    {
        UiSaving.ins.DissMiss();
        StartCoroutine(InBoundEffect());
    }

    /// <summary>
    /// Stops troopers, fades the background and music, shows the inbound ship and moves the camera,
    /// then blinds the screen and loads the Game scene.
    /// </summary>
    IEnumerator InBoundEffect()
    {
        isInboundEvent = true;

        // 트루퍼 정지
        TrooperManager.ins.StopAttack();

        // 배경 밝게하기
        yield return UiBack.ins.FadeOut();

        PSoundManager.ins.FadeOutBgm();

        // 인바운드 오브젝트 셋팅하기..
        PUtil.InstanceGameObject("Inbound/InboundSet").SetActive(true);
        yield return null;

        // 사이드 날아가는 연출
        yield return Ship.ins.InboundEffectRoutine();

        // 인바운드 함선 표시
        PObjectHolder.Get("inbound_ship").SetActive(true);

        // 카메라 이동
        PGameCam.ins.transform.position = new Vector3(12f, 18.57f, - 10f);

        // 식별 대기
        yield return new WaitForSeconds(2f);

        // ding 연출
        PSoundManager.ins.PlayOneShot(clipDing);
        yield return new WaitForSeconds(1f);

        // 화면 한번 어둡게
        yield return UiSceneBlind.ins.BringInRoutine();

        // 씬 로드
        yield return SceneManager.LoadSceneAsync("Game");
    }

    /////////////////////////////////

    void InitMeteor()
    {
        // 튜토리얼을 하면
        if (GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_METEOR))
        {
            // Meteors are unlocked and timed only once the meteor tutorial flag has been saved.
            Meteor.ins.lockByTutorial = false;
            Meteor.ins.StartTimer();
        }
        else
        {
            Meteor.ins.lockByTutorial = true;
        }
    }


    public void TouchMeteor()
    {
        Meteor.ins.Touched();
        UiMsg.ins.BringIn(Msg.ASK_METEOR_USING, OnResult_AskMeteorUsing, EMessageType.YesOrNo);
    }

    /// <summary>
    /// A yes answer always leads to a rewarded ad, and the reward is granted only if the ad reports
    /// success.
    /// </summary>
    void OnResult_AskMeteorUsing(ResultBox rbox)
    {
        if (rbox.isSuccess)
        {
            // 반드시 광고 보여주도록 함
            PAdManager.ins.ShowRewardedAd(OnFinish_SeeAdsForMeteor);

        }
    }

    void OnFinish_SeeAdsForMeteor(ResultBox rbox)
    {
        if (rbox.isSuccess)
            Meteor.ins.RandomReward();
    }
    /// <summary>
    /// Uses the stage image from the DicEnemy row for the current monster index, so it must run
    /// after that index is set.
    /// </summary>
    void SetBackGroundImage()
    {
        InfoEnemy tInfo = DicEnemy.Data(Monster.ins.currentMonsterIndex);


        BackgroundIdle.ins.ChangeStageBackground(tInfo.stageImage);
    }

    /////////////////////////////////////////////
    void UpdateLeaderBoard()
    {
        // google
        PGoogleGame.ins.UpdateGoogleLeaderBoard();
    }

    /// <summary>
    /// Adds experience equal to the monster's max HP and detects a level-up by comparing the level
    /// before and after. Only on a change are ship and trooper stats recalculated and the level-up
    /// UI shown; otherwise just the gauge advances.
    /// </summary>
    void UpdateExp(BigInt expByHp)
    {
        // 전 레벨
        int exLevel = UserLevel.ins.level;

        UserLevel.ins.Plus(expByHp);

        // 후 레벨
        int newLevel = UserLevel.ins.level;

        // 레벨업은 몬스터가 죽을때만 획득.
        bool success = false;
        if (exLevel != newLevel)
            success = true;

        if (success)
        {
            Ship.ins.CalcDamage();
            Ship.ins.CalcSpinSpeed();
            TrooperManager.ins.CalcDamageAll();
            UiLevel.ins.GaugeLevelUp();
            UiLevelUpNow.ins.BringIn();
        }
        else
        {
            UiLevel.ins.GaugeUp();
        }
    }
}
