// Scene Game, the fight: game start, spin, attack, monster death, boss, troopers and blaster, driven as the host does
// (drags, taps, button handlers, game time), and the rules the fight rests on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
    /// <summary>A guest save prepared slot by slot, loaded by Title as the game does, then touch to fight.</summary>
    static void SavedGuestGame(Action<PSaveKit> prepare)
    {
        Play.Fresh();
        var kit = new PSaveKit();
        Play.Done(kit, Play.Steps.Length);	// no tutorial page over the fight
        prepare(kit);
        kit.SaveToPlayerPrefs(LoginHelper.SAVE_KEY);
        LoginHelper.Mode = LoginMode.GUEST;
        StartFromTitle();
    }

    /// <summary>Title with a login mode and a save already on the device: no choice, straight to touch to fight.</summary>
    static void StartFromTitle()
    {
        Play.Title();
        Play.TouchToFight();
        Play.CloseShop();
    }

    /// <summary>Fast upward drags on the right of the ship (positive spin) until the condition holds.</summary>
    static bool SpinUntil(Func<bool> done, float seconds = 60)
    {
        for (float t = 0; t < seconds && !done(); t += 0.4f) Play.Drag(800, 0, 800, 1900);
        return done();
    }

    static int Stage => Monster.ins.currentMonsterIndex;
    static double Hp => Monster.ins.hpPersent * double.Parse(Monster.ins.maxHp.ToString());

    // ---------------- one test a job ----------------

    [Fact]
    public void GameStartsOnANewGuestSaveAndOnTheSavedOne()
    {
        Play.NewGuestGame();
        Play.ClosePage();
        Assert.False(SaveManager.ins.saveLock);
        Assert.Equal("0", UiTopMenu.ins.goldDisplay.lbCoin.text);
        Assert.Equal("1", UiLevel.ins.lbLevel.text);
        Assert.Equal("1", UiStage.ins.lbBack.text);
        Assert.Equal("10", UiMonsterGauge.ins.lbHP.text);

        // Play one monster, then close the app (it saves) and start again from Title.
        Assert.True(SpinUntil(() => Stage == 2), "first kill");
        Assert.True(Play.Until(() => PlayerInfo.Ins.Gold.ToString() == "5", 10), "coins");
        PlayerInfo.Ins.Jewel += 3;
        string gold = PlayerInfo.Ins.Gold.ToString(), exp = UserLevel.ins.mExp.ToString();
        EngineHost.SendApplicationQuit();
        Play.Relaunch();
        StartFromTitle();

        Assert.Equal(gold, PlayerInfo.Ins.Gold.ToString());
        Assert.Equal(3, (int)PlayerInfo.Ins.Jewel);
        Assert.Equal(exp, UserLevel.ins.mExp.ToString());
        Assert.Equal(new BigInt(gold).ToGameDisplay(), UiTopMenu.ins.goldDisplay.lbCoin.text);
        Assert.Equal("1", UiLevel.ins.lbLevel.text);
        Assert.Equal("2", UiStage.ins.lbBack.text);
        Assert.Equal("12", UiMonsterGauge.ins.lbHP.text);
    }

    [Fact]
    public void DragsAndTapsSpinTheFighterButNotDragsStartingOnTheUi()
    {
        Play.NewGuestGame();
        Play.ClosePage();
        var spinner = Ship.ins.spinObject;
        Assert.Equal(0f, spinner.curSpinPerSec);

        // A drag that starts on a UI collider does nothing.
        var ui = Play.Find<UiBreakPingPong>().GetComponentInChildren<Collider2D>();
        Vector3 onUi = PUiCam.ins.cam.WorldToScreenPoint(ui.transform.position);
        Assert.True(PUiCam.ins.IsUiTouch2D(onUi));
        Play.Drag(onUi.x, onUi.y, onUi.x, 1900);
        Assert.Equal(0f, spinner.curSpinPerSec);

        // Down on the right of the ship spins one way, up the other; the body turns.
        Play.Drag(800, 1900, 800, 0);
        Assert.True(spinner.curSpinPerSec < -spinner.spinPerSec * 0.2f, "drag down: " + spinner.curSpinPerSec);
        Play.Wait(0.5f);
        Assert.NotEqual(0f, spinner.Body.localRotation.z);

        // A tap adds 4.5 % of the top speed in the current direction.
        float before = spinner.curSpinPerSec;
        Play.Tap(540, 1500);
        Assert.InRange((before - spinner.curSpinPerSec) / spinner.spinPerSec, 0.035f, 0.046f);

        Play.Drag(800, 0, 800, 1900);
        Play.Drag(800, 0, 800, 1900);
        Assert.True(spinner.curSpinPerSec > 0, "drag up: " + spinner.curSpinPerSec);
        int rpm = int.Parse(Play.Find<UiInfo>().transform.Find("lbSpinSpeedValue").GetComponent<UILabel>().text);   // read before the frame's slow-down
        Assert.InRange(rpm, Ship.ins.rpm, Ship.ins.rpm + 1);
        Assert.True(spinner.Body.localScale.x > 1, "grows with speed");
    }

    [Fact]
    public void EachTurnFiresAMissileThatHitsTheMonster()
    {
        Play.NewGuestGame();
        Play.ClosePage();
        int turns = 0;
        Ship.ins.spinObject.onOneSpin += () => turns++;
        string dmg = Ship.ins.Dmg.ToString();
        Assert.Equal("2", dmg);

        Play.Drag(800, 0, 800, 1900);
        Assert.True(Play.Until(() => turns == 1, 10), "one turn");
        Assert.Equal("10", UiMonsterGauge.ins.lbHP.text);     // the missile is on its way
        Assert.True(Play.Find<Missile>() != null, "missile in flight");
        Play.Wait(0.6f);
        Assert.Equal(1, turns);
        Assert.Equal("8", UiMonsterGauge.ins.lbHP.text);
        Assert.Equal(0.8f, UiMonsterGauge.ins.stGauge.fillAmount, 3);

        // Damage numbers: one of every three shots shows the damage.
        bool shown = false;
        Assert.True(SpinUntil(() => (shown |= Play.Find<UiDamageScroll>().GetComponentsInChildren<UiDamageScrollItem>().Any(i => i.lbDamage.text == dmg)) && turns >= 3, 20));
        Play.Wait(0.6f);
        int hp = (int)Math.Round(Hp);
        Assert.InRange(hp, 10 - 2 * turns, 10 - 2 * 3);
        Assert.Equal(hp.ToString(), UiMonsterGauge.ins.lbHP.text);
    }

    /// <summary>Hits until a damage number shows, and returns it (the newest draws on top).</summary>
    static UiDamageScrollItem ShowDamage()
    {
        var scroll = Play.Find<UiDamageScroll>();
        int top = scroll.GetComponentsInChildren<UiDamageScrollItem>(true).Max(i => i.lbDamage.depth);
        UiDamageScrollItem shown = null;
        while (shown == null)
        {
            scroll.Play(new DamageInfo(1, Who.Player));
            shown = scroll.GetComponentsInChildren<UiDamageScrollItem>().FirstOrDefault(i => i.lbDamage.depth > top);
        }
        return shown;
    }

    [Fact]
    public void ADamageNumberTakenAgainFromThePoolIsNotDimmed()
    {
        Play.NewGuestGame();
        Play.ClosePage();
        var first = ShowDamage();
        Play.Wait(0.5f);
        ShowDamage();	// dims the first
        Play.Wait(1.1f);	// the first is done and back in the pool
        Assert.Same(first, ShowDamage());
        Play.Wait(0.5f);
        Assert.True(first.animAlpha.alpha > 0.5f, "the newest number is not dimmed");	// 0.2 s into its fade: about 0.7
    }

    [Fact]
    public void AKillGivesExpThenGoldAsTheCoinsLandAndTheNextMonster()
    {
        Play.NewGuestGame();
        Play.ClosePage();
        string goldAtDeath = null, expAtDeath = null;
        Monster.ins.onDead += () => { goldAtDeath = PlayerInfo.Ins.Gold.ToString(); expAtDeath = UserLevel.ins.mExp.ToString(); };

        Assert.True(SpinUntil(() => goldAtDeath != null), "first kill");
        Assert.Equal("0", goldAtDeath);                          // coins are still flying
        Assert.Equal("10", expAtDeath);                          // exp = the monster's max HP
        Assert.True(Play.Until(() => PlayerInfo.Ins.Gold > 0, 10), "coins land");
        Assert.True(Play.Until(() => Stage == 2, 10));
        Play.Wait(3);
        Assert.Equal("5", PlayerInfo.Ins.Gold.ToString());       // every coin of the 5 gold
        Assert.Equal("5", UiTopMenu.ins.goldDisplay.lbCoin.text);
        Assert.Equal("2", UiStage.ins.lbBack.text);
        Assert.Equal("12", Monster.ins.maxHp.ToString());          // stage 2's monster
        Assert.Equal(0.5f, UiLevel.ins.stGauge.fillAmount, 2);  // 10 of 20

        // The second kill (12 exp) passes 20: level 2 with 2 exp left, the level-up panel.
        goldAtDeath = null;
        Assert.True(SpinUntil(() => goldAtDeath != null), "second kill");
        Assert.Equal(2, UserLevel.ins.level);
        Assert.Equal("2", UserLevel.ins.mExp.ToString());
        Assert.True(Play.Find<UiLevelUpNow>() != null, "level-up panel");
        Assert.True(Play.Until(() => PlayerInfo.Ins.Gold.ToString() == "11", 10), "6 more gold");
        Assert.Equal("2", UiLevel.ins.lbLevel.text);
        Play.Wait(1);
        Assert.Equal(2f / 23, UiLevel.ins.stGauge.fillAmount, 3);  // filled, emptied, up to 2 of 23
    }

    /// <summary>Stage 10 reached, the wave started at 1.</summary>
    static void AtTheFirstBoss(PSaveKit kit)
    {
        kit.SetInt(DataKey.MonsterIndex, 10);
        kit.SetInt(DataKey.MonsterLastestIndex, 10);
        kit.SetInt(DataKey.MonsterIndexBossFail, 1);
    }

    [Fact]
    public void ABossTimesOutAndIsRetriedOrLeft()
    {
        SavedGuestGame(AtTheFirstBoss);
        Assert.True(Monster.ins.isBoss);
        Assert.Equal("175", UiMonsterGauge.ins.lbHP.text);
        Assert.True(Play.Find<UiBossTimer>() != null && Play.Find<UiBossGauge>() != null, "boss timer and gauge");
        Assert.True(UiBossCall.ins.goBtnOut.activeSelf && !UiBossCall.ins.goBtnStart.activeSelf);

        float left = BossTimer.ins.remainTime;
        Play.Wait(18);
        Assert.Equal(10, Stage);
        Assert.InRange(BossTimer.ins.remainTime, left - 18.5f, left - 17.5f);
        Assert.Equal(BossTimer.ins.ToGameDisplay(), UiBossTimer.ins.lbTime.text);
        Assert.Equal(BossTimer.ins.gauge, UiBossGauge.ins.stGauge.fillAmount, 3);
        Assert.True(Play.Until(() => Monster.ins.bossFail, 11), "time out");
        Assert.True(UiBossWorning.ins.tnBossFail.gameObject.activeInHierarchy, "fail banner");
        Assert.Equal(1, Stage);                                  // back to the wave's first stage
        Assert.Null(Play.Find<UiBossTimer>());
        Assert.True(UiBossCall.ins.goBtnStart.activeSelf, "retry button");

        Play.Press<UiBossCall>("BtnReTry");
        Assert.True(Play.Until(() => Stage == 10 && !Monster.ins.isChanging, 5));
        Assert.True(Play.Find<UiBossTimer>() != null, "timer again");
        Assert.InRange(BossTimer.ins.remainTime, 28f, 30f);
        Assert.True(UiBossCall.ins.goBtnOut.activeSelf);

        Play.Wait(1);
        Play.Press<UiBossCall>("BtnExit");
        Assert.True(Play.Until(() => !Monster.ins.isChanging, 5));
        Assert.Equal(1, Stage);
        Assert.True(Monster.ins.bossFail);
        Assert.Null(Play.Find<UiBossTimer>());

        // Closed and started again: still in the wave after the failed boss, the retry button up.
        EngineHost.SendApplicationQuit();
        Play.Relaunch();
        StartFromTitle();
        Assert.True(Monster.ins.bossFail);
        Assert.Equal(1, Stage);
        Assert.Equal(10, Monster.ins.monsterIndexForNomal);
        Assert.True(UiBossCall.ins.goBtnStart.activeSelf, "retry button after a restart");
        Assert.Null(Play.Find<UiBossTimer>());
    }

    [Fact]
    public void ABossKillGivesPiecesTheNewStageBannerAndTheNextSector()
    {
        SavedGuestGame(kit => { AtTheFirstBoss(kit); kit.SetInt(DataKey.SpinAtkIndex, 6); });
        string banner = DicLng.Data(DicClear.Data(10).stageNameCode);
        bool bannerSeen = false;

        Assert.True(SpinUntil(() => Stage == 11), "boss killed");
        Assert.True(UiBossWorning.ins.tnBossSuccess.gameObject.activeInHierarchy, "success banner");
        Assert.True(PlayerInfo.Ins.piece > 0, "pieces");
        Assert.True(Play.Find<UiNoticeGet>() != null, "pieces notice");
        Assert.Null(Play.Find<UiBossTimer>());
        Assert.False(Monster.ins.bossFail);
        Assert.True(Play.Until(() => (bannerSeen |= Play.Find<UiNewStage>()?.lbText.text == banner) && Play.Find<UiNewStage>() == null, 15), "banner");
        Assert.True(Play.Until(() => UiStage.ins.lbBack.text == "11", 5), "stage 11");
        Assert.Equal("bg_02", Play.Find<BackgroundIdle>().transform.Find("Scroll/back_1").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains(Play.Find<PlanetManager>().GetComponentsInChildren<Transform>(), t => t.name.StartsWith("planet_02"));
    }

    [Fact]
    public void OwnedTroopersFireOnTheirOwnAndTheDpsShows()
    {
        SavedGuestGame(kit => kit.SetObject(DataKey.Trooper, new System.Collections.Generic.Dictionary<int, int> { [1] = 1 }));
        var trooper = Play.Find<Trooper>();
        Assert.NotNull(trooper);
        Assert.True(TrooperManager.ins.allTrooperDamage > 0);

        Play.Wait(5);                                            // no input at all
        Assert.True(Hp < 10 || Stage > 1, "trooper hits");
        Assert.Equal(0f, Ship.ins.spinObject.curSpinPerSec);
        Assert.Equal(TrooperManager.ins.allTrooperDamage.ToString(), DPSChecker.ins.dps.ToString());
        Assert.Equal(DPSChecker.ins.dps.ToGameDisplay(), Play.Find<UiInfo>().lbDPSValue.text);
    }

    [Fact]
    public void TheBlasterChargesWithSpinsAndFiresOnceUnlocked()
    {
        // Locked on a first run: no gauge, spins do not charge it.
        Play.NewGuestGame();
        Play.ClosePage();
        Assert.True(SideWinder.ins.lockByInbound);
        Assert.Null(Play.Find<SideWinder>());
        Assert.True(UiBlaster.ins.transform.Find("DescOpenTimming").gameObject.activeSelf);

        // After an inbound (fast spinner, a monster that outlives the blast).
        SavedGuestGame(kit =>
        {
            kit.SetInt(DataKey.InboundCount, 1);
            kit.SetInt(DataKey.SpinSpeedIndex, 50);
            kit.SetInt(DataKey.MonsterIndex, 51);
            kit.SetInt(DataKey.MonsterLastestIndex, 51);
        });
        Assert.False(SideWinder.ins.lockByInbound);
        Assert.False(UiBlaster.ins.transform.Find("DescOpenTimming").gameObject.activeSelf);
        Play.Drag(800, 0, 800, 1900);
        Play.Wait(1);
        Assert.True(UiBlaster.ins.stGaugeNormal.fillAmount > 0, "gauge fills");
        Assert.Equal(SideWinder.ins.energyPersent, UiBlaster.ins.stGaugeNormal.fillAmount, 3);

        Assert.True(SpinUntil(() => SideWinder.ins.mActiveBlaster, 120), "blaster charged");
        Assert.True(UiBlaster.ins.stGaugeMax.gameObject.activeSelf);
        BigInt dmg = Ship.ins.mDmg;                                 // without fever
        float restY = Monster.ins.transform.localPosition.y, highest = restY;
        double biggest = 0, last = Hp;
        Assert.True(Play.Until(() =>
        {
            biggest = Math.Max(biggest, last - Hp); last = Hp;
            highest = Math.Max(highest, Monster.ins.transform.localPosition.y);
            return !SideWinder.ins.mActiveBlaster;
        }, 5), "blaster done");
        Assert.True(biggest >= double.Parse((dmg * 10).ToString()) - 1, "blast " + biggest + " vs damage " + dmg);
        Assert.True(UiBlaster.ins.stGaugeNormal.gameObject.activeSelf);
        Play.Until(() => (highest = Math.Max(highest, Monster.ins.transform.localPosition.y)) > 99, 1);
        Assert.True(highest > restY + 1, "knocked back");             // and back to where it stood
        Assert.Equal(restY, Monster.ins.transform.localPosition.y, 3);
    }

    // ---------------- rules the fight rests on ----------------

    [Fact]
    public void AfterAFailedBossTheWaveClimbsToTheStageBeforeTheBossAndStaysThere()
    {
        SavedGuestGame(kit =>
        {
            AtTheFirstBoss(kit);
            kit.SetBool(DataKey.MonsterBossFail, true);
            kit.SetInt(DataKey.MonsterIndexBossFail, 8);
            kit.SetInt(DataKey.SpinAtkIndex, 4);
        });
        Assert.Equal(8, Stage);
        Assert.Null(Play.Find<UiBossTimer>());
        Assert.True(UiBossCall.ins.goBtnStart.activeSelf, "retry button after a restart");
        Assert.True(SpinUntil(() => Stage == 9 && !Monster.ins.isChanging), "to 9");
        Assert.True(SpinUntil(() => Monster.ins.currentMonsterIndexPre == 9 && !Monster.ins.isChanging), "9 again");
        Assert.Equal(9, Stage);
        Assert.Equal(10, Monster.ins.monsterIndexForNomal);
        Assert.Null(Play.Find<UiBossTimer>());
    }

    [Fact]
    public void AKillGivesExpEqualToMaxHpAndAtMostOneLevel()
    {
        SavedGuestGame(kit => { kit.SetInt(DataKey.MonsterIndex, 31); kit.SetInt(DataKey.MonsterLastestIndex, 31); kit.SetInt(DataKey.SpinAtkIndex, 10); });
        BigInt maxHp = Monster.ins.maxHp;
        Assert.True(maxHp > DicLevel.Data(1).expForNextLevel + DicLevel.Data(2).expForNextLevel, "enough for two levels");
        Assert.True(SpinUntil(() => Stage == 32), "kill");
        Assert.Equal(2, UserLevel.ins.level);
        Assert.Equal((maxHp - DicLevel.Data(1).expForNextLevel).ToString(), UserLevel.ins.mExp.ToString());
    }

    [Fact]
    public void CriticalHitsAdd13PercentAndOnlyForTheFighter()
    {
        SavedGuestGame(kit => { kit.SetInt(DataKey.MonsterIndex, 99); kit.SetInt(DataKey.MonsterLastestIndex, 99); });
        BreakPingPongStick.ins.Active(1);	// the stage's monster may be a ping-pong one, which parries trooper shots
        Play.Wait(1);
        int crits = 0, normals = 0;
        for (int i = 0; i < 300; i++)
        {
            var shot = new DamageInfo(1000, Who.Player);
            var type = Monster.ins.Damaged(ref shot);
            if (type == DamagedType.CriticalHit) { crits++; Assert.Equal("1130", shot.dmg.ToString()); Assert.True(shot.changedCriticalDamage); }
            else { normals++; Assert.Equal("1000", shot.dmg.ToString()); }
            var trooperShot = new DamageInfo(1000, Who.Trooper);
            Assert.Equal(DamagedType.NormalHit, Monster.ins.Damaged(ref trooperShot));
            Assert.Equal("1000", trooperShot.dmg.ToString());
        }
        Assert.True(crits > 0 && normals > crits, crits + " crits of 300");
        Assert.InRange(Hp - (double.Parse(Monster.ins.maxHp.ToString()) - 300 * 2000 - 130 * crits), -10, 10);
    }

    [Fact]
    public void TheFirstTroopersSpeedProcShortensTheShotIntervalFor30Seconds()
    {
        // Trooper 2 at level 10 has the attack-speed passive (10 %); trooper 1's shots may set it off (5 % a shot).
        // A monster they cannot kill keeps the fire steady.
        SavedGuestGame(kit =>
        {
            kit.SetObject(DataKey.Trooper, new System.Collections.Generic.Dictionary<int, int> { [1] = 1, [2] = 10 });
            kit.SetInt(DataKey.MonsterIndex, 51);
            kit.SetInt(DataKey.MonsterLastestIndex, 51);
        });
        Assert.Equal(10f, TrooperPassive.ins.trooperAspdWhenAttack);
        var first = TrooperManager.ins.transform.Find("1").GetComponentInChildren<Trooper>();
        var shots = new System.Collections.Generic.List<float>();
        first.onFired += () => shots.Add(Time.time);

        Play.Until(() => !TrooperSkillAtkSpdUp.ins.activeTrooperAtkSpdUp, 31);	// a proc while the shop closed runs out first
        shots.Clear();
        Assert.True(Play.Until(() => TrooperSkillAtkSpdUp.ins.activeTrooperAtkSpdUp, 400), "speed proc");
        float start = Time.time;
        Assert.True(Play.Until(() => !TrooperSkillAtkSpdUp.ins.activeTrooperAtkSpdUp, 31), "ends");
        Assert.InRange(Time.time - start, 29.9f, 30.1f);
        var gaps = shots.Zip(shots.Skip(1), (a, b) => (at: b, gap: b - a)).ToList();
        Assert.All(gaps.Where(g => g.at < start - 0.01f), g => Assert.InRange(g.gap, 0.99f, 1.01f));
        Assert.All(gaps.Where(g => g.at > start + 1 && g.at < start + 29), g => Assert.InRange(g.gap, 0.89f, 0.91f));
    }

    [Fact]
    public void APingPongMonsterParriesTrooperShotsUntilThePaddleBreaks()
    {
        // The ping-pong tutorial is the step left: until it is done no ping-pong monster is drawn, then it forces the next one.
        SavedGuestGame(kit =>
        {
            kit.SetObject(DataKey.Trooper, new System.Collections.Generic.Dictionary<int, int> { [1] = 1 });
            kit.SetObject(DataKey.Falg_Saved, Play.Steps.Where(step => step != Const.FLAG_TUTORIAL_PINGPONG).ToList());
        });
        Assert.True(Play.Until(() => Stage == 2 && !Monster.ins.isChanging, 60), "first monster falls to the trooper");
        Assert.True(Monster.ins.IsPingpongMonster());
        Assert.Equal("3", Monster.ins.maxHp.ToString());       // a quarter of stage 2's 12
        Assert.Equal((GmCalc.MonsterDeadGold(2) * 5).ToString(), Monster.ins.monsterGold.ToString());
        Play.ClosePage();

        Play.Wait(6);
        Assert.Equal(3.0, Hp, 3);                                // every trooper shot parried
        BreakPingPongStick.ins.Active(1);
        Assert.True(Play.Until(() => Stage == 3, 20), "paddle broken: the troopers kill it");
    }
}
