// Jobs beside the fight: prestige (inbound), fever, meteor, ping-pong paddle break, auto spin and autopilot, achievements,
// offline reward, tutorial, marks/notices, radio and the rating prompt; each driven through the scene as the host builds it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Plays the game's side features through Play and EngineHost and checks the game state they leave
/// behind. Ev gathers the shared steps: Press invokes a public handler by reflection and runs a
/// frame, Answer waits for the message box and returns its text, SpinUntil drags until a condition
/// holds, and All and Row find active behaviours across the scene roots. EventsTests collects every
/// logged line that starts with Exception and fails the test in Dispose if any was noted. Most
/// tests start from Play.Veteran with a few save values set through its callback, and Reopen
/// restarts from the saved data to show that a change was stored.
/// </summary>
static class Ev
{
    /// <summary>Calls a button handler on this object, as its NGUI button does, then runs a frame.</summary>
    public static void Press(object target, string method)
    {
        target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance).Invoke(target, null);
        // Step runs one frame so that panels opened by the handler exist before the caller looks
        // for them.
        EngineHost.Step();
    }

    /// <summary>Answers the open message box (Yes or No) and returns its text.</summary>
    public static string Answer(bool yes)
    {
        // Waits up to 5 s and reads the text before pressing the button that closes the box.
        Assert.True(Play.Until(() => Play.Find<UiMsg>() != null, 5), "message box");
        string text = UiMsg.ins.lbMsg.text;
        Play.Press<UiMsg>(yes ? "BtnYes" : "BtnNo");
        Play.Wait(1);
        return text;
    }

    /// <summary>Spins by fast drags until the condition holds (at most n drags).</summary>
    public static bool SpinUntil(Func<bool> done, int n = 300)
    {
        // Each drag runs down the screen at x 800; the condition is checked before every drag and
        // once more for the result, so the last drag can still make it true.
        for (int i = 0; i < n && !done(); i++) Play.Drag(800, 0, 800, 1900);
        return done();
    }

    public static ScrollItemUpgrade Row(EItemType type) =>
        Ev.All<ScrollItemUpgrade>().FirstOrDefault(r => r.infoBase != null && r.infoBase.type == type);

    /// <summary>Active behaviours of type T in every scene object.</summary>
    public static System.Collections.Generic.IEnumerable<T> All<T>() where T : class =>
        EngineHost.Roots.Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<T>());

    /// <summary>The monster's HP as its gauge shows it.</summary>

    public static int Jewel => (int)PlayerInfo.Ins.Jewel;

    /// <summary>What PRealDate will read after a relaunch (the server's date + 9 h): game time runs ahead of the clock.</summary>
    public static DateTime Now => DateTime.UtcNow.AddHours(9);
}

public class EventsTests : IDisposable
{
    // Exceptions inside game code are noted by the engine, not thrown: each test fails on any.
    readonly System.Collections.Generic.List<string> mFaults = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Keeps only lines that start with Exception and drops the rest, unlike AccountTests, which
    /// keeps every line.
    /// </summary>
    public EventsTests() => EngineHost.Log = s => { if (s.StartsWith("Exception")) mFaults.Add(s); };
    public void Dispose()
    {
        EngineHost.Log = null;
        // Failing in Dispose reports each exception message from the test, even when all its
        // asserts passed.
        Assert.True(mFaults.Count == 0, string.Join("\n", mFaults));
    }

    // ---------------- 1. Prestige (inbound) ----------------

    [Fact]
    public void InboundAtStage30GivesStarsResetsTheRunAndKeepsTheWeaponWithATimeMachine()
    {
        Play.Veteran(k =>
        {
            // Stage 31 with the last boss fail also at 31, 5000 gold, weapon index 2 with increase
            // 3, and one time machine.
            k.SetInt(DataKey.MonsterIndex, 31); k.SetInt(DataKey.MonsterIndexBossFail, 31); k.SetInt(DataKey.MonsterLastestIndex, 31);
            k.SetString(DataKey.PlayerCoin, "5000"); k.SetInt(DataKey.SpinAtkIndex, 2); k.SetInt(DataKey.SpinAtkIncrease, 3);
            k.SetInt(DataKey.TIME_MACINE, 1);
        });
        Play.Press<PBtnGroup>("BtnClick");	// the first bottom button: MenuFighter
        var row = Ev.Row(EItemType.Inbound);
        Assert.NotNull(row);
        Ev.Press(row, "BtnNormalUpgrade");
        // The old GameManager is kept to tell the reloaded scene from the current one; the wait
        // ends when a new one exists and the controller is active.
        var before = GameManager.ins;
        Ev.Answer(true);
        Assert.True(Play.Until(() => GameManager.ins != null && GameManager.ins != before && Controller.ins.active, 30), "scene Game again after the inbound");
        Assert.Equal(1, (int)PlayerInfo.Ins.inboundCount);
        Assert.Equal(1, Monster.ins.lastestIndex);
        Assert.Equal(3, (int)PlayerInfo.Ins.Star);	// 31/10 stars, no inbound before
        // The inbound resets gold to zero and uses up the time machine.
        Assert.Equal("0", PlayerInfo.Ins.Gold.ToString());
        Assert.Equal(0, (int)PlayerInfo.Ins.timeMacine);
        Assert.Equal(2, Ship.ins.spinAtkIndex);	// the time machine kept the weapon
        Assert.False(SideWinder.ins.lockByInbound);	// the blaster is unlocked
    }

    [Fact]
    public void InboundIsRefusedBelowItsStage()
    {
        // At stage 29 the press opens no question and changes nothing.
        Play.Veteran(k => { k.SetInt(DataKey.MonsterIndex, 29); k.SetInt(DataKey.MonsterIndexBossFail, 21); k.SetInt(DataKey.MonsterLastestIndex, 29); });
        Play.Press<PBtnGroup>("BtnClick");
        Ev.Press(Ev.Row(EItemType.Inbound), "BtnNormalUpgrade");
        Play.Wait(1);
        Assert.Null(Play.Find<UiMsg>());
        Assert.Equal(0, (int)PlayerInfo.Ins.inboundCount);
        Assert.Equal(29, Monster.ins.lastestIndex);
    }

    [Fact]
    public void InboundWithoutATimeMachineResetsTheWeapon()
    {
        Play.Veteran(k => { k.SetInt(DataKey.MonsterIndex, 31); k.SetInt(DataKey.MonsterLastestIndex, 31); k.SetInt(DataKey.SpinAtkIndex, 2); });
        var before = GameManager.ins;
        // Calls InBound directly instead of going through the menu; with no time machine the
        // weapon index falls back to 1.
        GameManager.ins.InBound();
        EngineHost.Step();
        Ev.Answer(true);
        Assert.True(Play.Until(() => GameManager.ins != null && GameManager.ins != before && Controller.ins.active, 30), "scene Game again");
        Assert.Equal(1, Ship.ins.spinAtkIndex);
    }

    // ---------------- 2. Fever ----------------

    [Fact]
    public void SpinsFillTheFeverWhichFiresFeverMissilesForThirtySeconds()
    {
        Play.Veteran(k => k.SetInt(DataKey.SpinSpeedIndex, 10));	// 150 rpm: fast enough to outrun the drain below 600 deg/s
        Assert.True(Ev.SpinUntil(() => FeverManager.ins.isFever), "fever reached by spinning");
        // The gauge reads full at the moment fever starts.
        Assert.Equal("100%", UiFever.ins.lbGauge.text);
        bool missile = false;
        // Up to 40 more drags, stopping once a missile is found among the active objects.
        for (int i = 0; i < 40 && !missile; i++)
        {
            Play.Drag(800, 0, 800, 1900);
            missile = Ev.All<FeverMissile>().Any();
        }
        Assert.True(missile, "a fever missile flies");
        var first = Ev.All<FeverMissile>().First();
        // A destroyed object compares equal to null through the overloaded ==, so this waits for
        // the missile to hit and be destroyed.
        Assert.True(Play.Until(() => first == null, 3), "the fever missile hits the monster");
        // Fever must end within 31 s, with the gauge back at 0%.
        Assert.True(Play.Until(() => !FeverManager.ins.isFever, 31), "fever ends after 30 s");
        Assert.Equal("0%", UiFever.ins.lbGauge.text);
    }

    [Fact]
    public void FeverPanelListsTheLevelsAndOpenByJewelIsRefusedUnpaid()
    {
        Play.Veteran();
        Play.Press<UiFever>("BtnCallDescPanel");
        Play.Wait(1);
        var desc = Play.Find<UiFeverDesc>();
        Assert.NotNull(desc);
        // Only checks that the description contains a 5 somewhere.
        Assert.Contains("5", desc.lbSkillDesc.text);
        Ev.Press(desc, "BtnMenuOfFeverList");
        Ev.Press(desc, "BtnHitFeverDescItem3");
        Assert.NotEqual("", desc.lbFeverDesc_desc.text);
        Ev.Press(desc, "BtnBackToMain");
        Ev.Press(desc, "BtnOpenByJewel");
        Ev.Answer(true);	// the store's refusal
        // The refused purchase leaves level 1, and Reopen shows that nothing else was stored.
        Assert.Equal(1, FeverManager.ins.feverLevel);
        Play.Reopen();
        Assert.Equal(1, FeverManager.ins.feverLevel);
    }

    [Fact]
    public void FeverOpenByJewelPaidOpensTheNextLevelAndSavesIt()
    {
        Play.Veteran();
        Play.Press<UiFever>("BtnCallDescPanel");
        Play.Wait(1);
        // With Paid set, the purchase goes through, unlike the refused one in the test above.
        StandInStore.Paid = true;
        Ev.Press(UiFeverDesc.ins, "BtnOpenByJewel");
        Play.Wait(1);
        Assert.Equal(2, FeverManager.ins.feverLevel);
        Play.Reopen();
        Assert.Equal(2, FeverManager.ins.feverLevel);
    }

    // ---------------- 3. Meteor ----------------

    [Fact]
    public void MeteorComesAfterSixtySecondsAndATapOnItPaysARewardAfterTheAd()
    {
        Play.Veteran();
        Play.Wait(55);
        // At 55 s the meteor is not yet tappable; it must become tappable within 10 s more.
        Assert.False(Meteor.ins.isTouchAble);
        Assert.True(Play.Until(() => Meteor.ins.isTouchAble, 10), "meteor flies");
        Play.Wait(4);
        // The tap goes to where the game camera projects the meteor's child object named meteor.
        var at = PGameCam.ins.cam.WorldToScreenPoint(Meteor.ins.transform.Find("meteor").position);
        int jewel = Ev.Jewel, star = (int)PlayerInfo.Ins.Star;
        var gold = PlayerInfo.Ins.Gold;
        Play.Tap(at.x, at.y);
        Assert.Equal(Msg.ASK_METEOR_USING, Ev.Answer(true));
        Assert.Equal(1, (int)PlayerInfo.Ins.meteorGetCount);
        Assert.NotNull(Play.Find<UiToastMessage>());
        Assert.NotEqual("", UiToastMessage.ins.lbMessage.text);
        Play.Wait(3);	// gold arrives with its coins
        // Any reward counts: more jewels, stars or gold, a running auto spin, or a skill that is
        // no longer ready; the toast text goes into the failure message.
        Assert.True(Ev.Jewel > jewel || (int)PlayerInfo.Ins.Star > star || PlayerInfo.Ins.Gold > gold || AutoSpin.ins.isPlaying
            || !Bombing.ins.isReady || !HeroCopyCat.ins.isReady || !Homming.ins.isReady, "a meteor reward: " + UiToastMessage.ins.lbMessage.text);
        Assert.False(Meteor.ins.isTouchAble);
    }

    // ---------------- 4. Ping-pong monster and paddle break ----------------

    [Fact]
    public void PaddleBreakButtonBuysItAndShowsTheTimeLeft()
    {
        Play.Veteran(k => k.SetInt(DataKey.PlayerJewl, 30));
        Play.Press<UiBreakPingPong>("BtnBuy");
        Ev.Answer(true);
        Assert.True(BreakPingPongStick.ins.isActive);
        // Starting from 30 jewels, the purchase leaves 10, so it cost 20.
        Assert.Equal(10, Ev.Jewel);
        Play.Wait(2);
        // The remaining-time label must show at least one digit.
        Assert.Matches("\\d", UiBreakPingPong.ins.lbRemain.text);
    }

    [Fact]
    public void PaddleBreakAndTheQuitTimeLoadAfterTheLocaleChanges()
    {
        Play.Veteran(k => k.SetInt(DataKey.PlayerJewl, 30));
        Play.Press<UiBreakPingPong>("BtnBuy");
        Ev.Answer(true);
        var end = BreakPingPongStick.ins.mEndTime;
        // Saved on quit under a Korean locale, loaded under another.
        CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
        try { EngineHost.SendApplicationQuit(); }
        finally { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
        Play.Relaunch();
        Play.Title();
        Play.TouchToFight();
        Assert.True(BreakPingPongStick.ins.isActive);
        Assert.Equal(end, BreakPingPongStick.ins.mEndTime, TimeSpan.FromSeconds(1));
    }

    // ---------------- 5. Auto spin and autopilot ----------------

    static ItemJemAutoSpin AutoButton(ItemJemAutoSpin.AutoType type) =>
        Ev.All<ItemJemAutoSpin>().First(b => b.autoType == type);

    [Fact]
    public void AutoSpinWithJewelsSpinsForItsTime()
    {
        Play.Veteran(k => k.SetInt(DataKey.PlayerJewl, 15));
        Ev.Press(AutoButton(ItemJemAutoSpin.AutoType.Jem), "BtnJemAutoSpin");
        Ev.Answer(true);
        Assert.True(AutoSpin.ins.isPlaying);
        // Starting from 15 jewels, the auto spin leaves 5, so it cost 10.
        Assert.Equal(5, Ev.Jewel);
        Play.Wait(5);
        // Checks the absolute speed, so a spin in either direction passes when it exceeds 90% of
        // full speed.
        Assert.True(Mathf.Abs(Ship.ins.spinObject.curSpinPerSec) > 0.9f * Ship.ins.spinObject.spinPerSec, "held at full speed");
        Assert.True(Play.Until(() => !AutoSpin.ins.isPlaying, 60), "stops after its time");
        Play.Wait(1);
        Assert.Equal(Color.white, AutoButton(ItemJemAutoSpin.AutoType.Jem).stColorBg.color);  // back in ready mode
        Ev.Press(AutoButton(ItemJemAutoSpin.AutoType.Jem), "BtnJemAutoSpin");
        // A second try with 5 jewels is refused with the lack-of-jewels message and starts
        // nothing.
        Assert.Equal(Msg.Error_LackJewel, Ev.Answer(true));
        Assert.False(AutoSpin.ins.isPlaying);
    }

    [Fact]
    public void AutoSpinByAdRunsSixtySecondsThenWaitsForItsCooldown()
    {
        Play.Veteran();
        var btn = AutoButton(ItemJemAutoSpin.AutoType.Gold);
        // A skipped ad starts nothing and keeps the ad ready.
        var skipped = new ResultBox(); skipped.SetFail(GameResult.Fail, Msg.Error_Skipped);
        // Calls the private ad-result handler by reflection with a Skipped failure, as a skipped
        // ad would report.
        typeof(Javis).GetMethod("Try_Use_AdsAutoSpin_OnAdsResult", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Javis.ins, new object[] { skipped });
        Assert.False(AutoSpin.ins.isPlaying);
        Assert.True(AdTimer.ins.IsReady(Const.INDEX_SHOP_AD_AUTOSPIN));
        Ev.Press(btn, "BtnJemAutoSpin");
        Ev.Answer(true);
        Assert.True(AutoSpin.ins.isPlaying);
        // The ad auto spin must stop within 61 s.
        Assert.True(Play.Until(() => !AutoSpin.ins.isPlaying, 61), "stops after 60 s");
        Play.Wait(1);
        // The button's time label shows while the cooldown runs.
        Assert.True(btn.lbTime.gameObject.activeInHierarchy, "cooldown shown");
        Ev.Press(btn, "BtnJemAutoSpin");
        Assert.Equal(Msg.AD_NOT_READY, Ev.Answer(true));
        Assert.False(AutoSpin.ins.isPlaying);
    }

    [Fact]
    public void AutopilotBoughtRunsUntilItsEndDateAndIsRestoredAtStart()
    {
        Play.Veteran();
        Play.Press<UiSimpleBtn>("BtnOpenTresureBox");
        Play.Wait(1);
        StandInStore.Paid = true;
        // Buys special-shop item 4 with Paid set, which turns on the autopilot, the ship's
        // skill70Spin and its buff panel.
        Ev.Press(Play.Find<UiSpecialShop>().GetComponentsInChildren<UiSpecialShopItem>().First(i => i.index == 4), "BtnClick");
        Ev.Answer(true);
        Assert.True(AutoSpin70.ins.active);
        Assert.True(Ship.ins.spinObject.skill70Spin);
        Assert.NotNull(Play.Find<UiBuff70AutoSpin>());
        Assert.StartsWith("23", UiBuff70AutoSpin.ins.transform.Find("lbRemainTime").GetComponent<UILabel>().text);
        Play.Wait(5);
        Assert.True(Mathf.Abs(Ship.ins.spinObject.curSpinPerSec) > 0.9f * Ship.ins.spinObject.spinPerSec, "held at full speed");

        // Restored at start from the saved end date, and off once it has passed.
        Play.Reopen(k => k.SetObject(160, Ev.Now.AddSeconds(20)));
        Assert.True(AutoSpin70.ins.active);
        Assert.NotNull(Play.Find<UiBuff70AutoSpin>());
        Assert.True(Play.Until(() => !AutoSpin70.ins.active, 25), "ends at its date");
        Assert.False(Ship.ins.spinObject.skill70Spin);
        Assert.Null(Play.Find<UiBuff70AutoSpin>());
    }

    // ---------------- 6. Achievements ----------------

    [Fact]
    public void FinishedAchievementPaysItsRewardOnce()
    {
        Play.Veteran(k => { k.SetInt(DataKey.MonsterIndex, 11); k.SetInt(DataKey.MonsterLastestIndex, 11); });
        Assert.True(Archivement.ins.IsComplete(Const.ACHIVEMENT_INDEX_STAGE_CLEAR));
        // Stage 11 completes the stage-clear achievement, so its reward mark shows from the start.
        Assert.True(UiArchieveRewardMard.ins.gameObject.activeInHierarchy, "reward mark");
        int jewel = Ev.Jewel;
        Play.Press<UiSimpleBtn>("BtnOpenAchivementUi");
        Play.Wait(1);
        var item = Play.Find<UiArchivement>().GetComponentsInChildren<UiAchievementItem>().First(i => i.name == "01");
        Ev.Press(item, "BtnGainReward");
        Ev.Answer(true);
        // The first claim pays 10 jewels and moves the achievement to step 2; the second press
        // pays nothing, and the same values hold after Reopen.
        Assert.Equal(jewel + 10, Ev.Jewel);
        Assert.Equal(2, Archivement.ins.GetStep(Const.ACHIVEMENT_INDEX_STAGE_CLEAR));
        Play.Wait(1);
        Assert.False(UiArchieveRewardMard.ins.gameObject.activeSelf, "reward mark gone with the last pending reward");
        Ev.Press(item, "BtnGainReward");
        Ev.Answer(true);
        Assert.Equal(jewel + 10, Ev.Jewel);
        Play.Reopen();
        Assert.Equal(jewel + 10, Ev.Jewel);
        Assert.Equal(2, Archivement.ins.GetStep(Const.ACHIVEMENT_INDEX_STAGE_CLEAR));
        Assert.False(Archivement.ins.IsComplete(Const.ACHIVEMENT_INDEX_STAGE_CLEAR));
    }

    // ---------------- 7. Offline reward ----------------

    static void Away(TimeSpan away, int stage = 1)
    {
        // Stores in save slot 101 the leaving time, which is now minus the time away minus a
        // further 30 s, as DateTime text in the current culture, and sets the stage before
        // reopening.
        Play.Reopen(k => { k.SetString(101, (Ev.Now - away - TimeSpan.FromSeconds(30)).ToString()); k.SetInt(DataKey.MonsterIndex, stage); });
    }

    [Fact]
    public void OfflineRewardPaysGoldForTheTimeAwayAndDoublesAfterAnAd()
    {
        Play.Veteran();
        Away(TimeSpan.FromHours(2));
        Assert.NotNull(Play.Find<UiHomework>());
        Assert.False(UiHomework.ins.goBlind.activeSelf, "double offered");
        Play.Press<UiSimpleBtn>("BtnOpenOptionUI");
        Play.Wait(1);
        Play.Press<UiOption>("BtnLanguage");
        Play.Wait(1);
        Play.Press<UiOption_Language>("BtnEnglish");
        Ev.Answer(true);
        // The double-reward offer survives the language change and its message.
        Assert.False(UiHomework.ins.goBlind.activeSelf, "still offered after a language change");
        var reward = Homework.ins.rewardGold;
        Assert.Equal(new BigInt(120), reward);	// 1 gold a minute at stage 1
        var gold = PlayerInfo.Ins.Gold;
        Play.Press<UiHomework>("BtnGainDouble");
        Play.Wait(5);
        Assert.Null(Play.Find<UiHomework>());
        // Doubling adds 2 × 120 = 240 gold.
        Assert.Equal(gold + reward * 2, PlayerInfo.Ins.Gold);

        Away(TimeSpan.FromHours(3));
        gold = PlayerInfo.Ins.Gold;
        Play.Press<UiHomework>("BtnGainNormal");
        Play.Wait(5);
        // Three hours taken normally pays 3 × 60 = 180 at the same rate.
        Assert.Equal(gold + 180, PlayerInfo.Ins.Gold);
    }

    [Fact]
    public void OfflineRewardIsCappedAtADayAndNotDoubledAfterSixHours()
    {
        Play.Veteran();
        Away(TimeSpan.FromDays(3));
        // Three days away pays 1440, the same as 24 h at 1 a minute, and no double is offered.
        Assert.Equal(new BigInt(1440), Homework.ins.rewardGold);
        Assert.False(Homework.ins.isDoubleGain);
        Play.Press<UiHomework>("BtnGainDouble");
        Play.Wait(3);
        Assert.NotNull(Play.Find<UiHomework>());	// no double offered
        var gold = PlayerInfo.Ins.Gold;
        Play.Press<UiHomework>("BtnGainNormal");
        Play.Wait(5);
        Assert.Equal(gold + 1440, PlayerInfo.Ins.Gold);
    }

    // ---------------- 8. Tutorial ----------------

    [Fact]
    public void FirstTutorialStepRunsOnANewSaveAndDoesNotComeBackAfterAReload()
    {
        Play.NewGuestGame();
        Assert.True(Play.Until(() => Play.Find<UiTutorial>() != null, 10), "page 1");
        // The page text is tutorial 1's language entry with each literal \n turned into a line
        // break.
        Assert.Equal(DicLng.Data(DicTutorial.Data(1).desc_code).Replace("\\n", "\n"), UiTutorial.ins.lbDesc.text);
        Play.ClosePage();
        Assert.True(Play.Until(() => Controller.ins.activeHandGuide, 5), "hand guide");
        Assert.True(PObjectHolder.Get("handGuide").activeSelf);
        Play.Wait(1);
        // At most 5 drags to end the hand guide.
        Ev.SpinUntil(() => !Controller.ins.activeHandGuide, 5);
        Assert.False(PObjectHolder.Get("handGuide").activeSelf);
        Play.Wait(1);
        Assert.True(GameFlag.ins.HasSavedFlag("tutorial_how_to"));

        // Step 2 waits for the gold of the first weapon upgrade, then the hand leads to it.
        Assert.True(Ev.SpinUntil(() => Play.Find<UiTutorial>() != null, 150), "page 2");
        Assert.Equal(DicLng.Data(DicTutorial.Data(2).desc_code).Replace("\\n", "\n"), UiTutorial.ins.lbDesc.text);
        Play.ClosePage();
        Play.Wait(1);
        Assert.NotNull(Play.Find<UiHandGuide>());
        // Opens the fighter menu; the weapon upgrade then clears the hand guide and saves the
        // second flag.
        Play.Press<PBtnGroup>("BtnClick");
        Play.Wait(1);
        Ev.Press(Ev.Row(EItemType.WeaponAtk), "BtnNormalUpgrade");
        Play.Wait(1);
        Assert.Null(Play.Find<UiHandGuide>());
        Assert.True(GameFlag.ins.HasSavedFlag("tutorial_weapon_upgrade"));

        // After a reopen, both flags hold and neither the tutorial page nor the hand guide comes
        // back.
        Play.Reopen();
        Play.Wait(5);
        Assert.True(GameFlag.ins.HasSavedFlag("tutorial_how_to") && GameFlag.ins.HasSavedFlag("tutorial_weapon_upgrade"));
        Assert.Null(Play.Find<UiTutorial>());
        Assert.Null(Play.Find<UiHandGuide>());
        Assert.False(Controller.ins.activeHandGuide);
    }

    // ---------------- 9. Marks, notices, radio, rating ----------------

    [Fact]
    public void RadioButtonPlaysTheNextTrack()
    {
        Play.Veteran();
        var label = UiRadio.ins.transform.Find("Anim/Label").GetComponent<UILabel>();
        string was = label.text;
        Play.Press<UiRadio>("BtnChangeBGM");
        Assert.NotEqual(was, label.text);
        Assert.Equal(Radio.ins.currentBgm.name, label.text);

        // However often it is pressed, one track follows the last one: of ten, two presses and one track end take three.
        Radio.ins.radioBgms = Enumerable.Repeat(Radio.ins.currentBgm, 10).ToArray();
        Radio.ins.playList.Clear();
        Play.Press<UiRadio>("BtnChangeBGM");
        Play.Press<UiRadio>("BtnChangeBGM");
        Play.Wait(5.5f);
        Assert.Equal(7, Radio.ins.playList.Count);
        Radio.ins.StopRadio();	// as on the way back to Title: it stays off
        Play.Wait(6);
        Assert.Equal(7, Radio.ins.playList.Count);
        // Six more seconds leave the list unchanged with no music playing.
        Assert.False(PSoundManager.ins.isPlayingBgm);
    }

    [Fact]
    public void RatingPromptAsksOnceAtStage51()
    {
        // Stage 51, with 50 as the last cleared stage, and weapon index 12.
        Play.Veteran(k => { k.SetInt(DataKey.MonsterIndex, 51); k.SetInt(DataKey.MonsterLastestIndex, 50); k.SetInt(DataKey.MonsterIndexBossFail, 51);
            k.SetInt(DataKey.SpinAtkIndex, 12); });
        string url = null;
        var log = EngineHost.Log;
        // Wraps the existing log so the exception check still runs, and keeps the OpenURL line
        // that Yes produces.
        EngineHost.Log = s => { log(s); if (s.StartsWith("OpenURL")) url = s; };
        Assert.True(Ev.SpinUntil(() => Play.Find<UiMsg>() != null, 100), "rating asked");
        Assert.Equal(Msg.ASK_RATING_PLEASE, Ev.Answer(true));
        Assert.NotNull(url);
        Play.Reopen();
        // After a reopen, two more stages pass without a question, so the prompt asks only once.
        Assert.True(Ev.SpinUntil(() => Monster.ins.lastestIndex >= 53, 100));
        Assert.Null(Play.Find<UiMsg>());
    }

    [Fact]
    public void NewMarksLightWhenTheFirstUpgradeIsAffordableAndTheMenuBadgeClearsOnceSeen()
    {
        Play.Veteran();
        var badge = UiMenuBtns.ins.btnFighter.transform.Find("newMark").gameObject;
        Assert.False(badge.activeSelf, "nothing affordable yet");
        // 1000 gold makes the first upgrade affordable, and the badge lights within a second.
        GameCore.ins.PlusGold(1000);
        Play.Wait(1);
        Assert.True(badge.activeSelf, "fighter button badge");
        Play.Press<PBtnGroup>("BtnClick");	// opens the fighter menu: its marks are seen
        Play.Wait(1);
        // Opening the menu clears the badge, while the row's own mark stays until the upgrade.
        Assert.False(badge.activeSelf);
        var row = Ev.Row(EItemType.WeaponAtk);
        Assert.True(row.mItemNewMark.gameObject.activeSelf, "row mark");
        Ev.Press(row, "BtnNormalUpgrade");
        Play.Wait(1);
        Assert.False(row.mItemNewMark.gameObject.activeSelf);
    }

    [Fact]
    public void FeverLevelUpAtItsStageShowsTheFeverPanelAsANotice()
    {
        Play.Veteran(k => { k.SetInt(DataKey.MonsterIndex, 21); k.SetInt(DataKey.MonsterLastestIndex, 21); k.SetInt(DataKey.MonsterIndexBossFail, 21);
            k.SetInt(DataKey.SpinAtkIndex, 6); });
        Assert.Equal(1, FeverManager.ins.feverLevel);
        // Passing stage 21 raises fever to level 2.
        Assert.True(Ev.SpinUntil(() => Monster.ins.lastestIndex >= 22, 100));
        Play.Wait(1);	// the next monster comes after the fade
        Assert.Equal(2, FeverManager.ins.feverLevel);
        Assert.True(Play.Until(() => Play.Find<UiFeverDesc>() != null, 5), "fever notice");
    }

    [Fact]
    public void FeverNoticeShowsAgainAtTheNextLevelUp()
    {
        Play.Veteran(k => { k.SetInt(DataKey.MonsterIndex, 41); k.SetInt(DataKey.MonsterLastestIndex, 41); k.SetInt(DataKey.MonsterIndexBossFail, 41);
            k.SetInt(DataKey.SpinAtkIndex, 12); });
        // From stage 41, fever reaches level 2 and its notice is closed; reaching level 3 must
        // show the notice again.
        Assert.True(Ev.SpinUntil(() => FeverManager.ins.feverLevel == 2, 100));
        Assert.True(Play.Until(() => Play.Find<UiFeverDesc>() != null, 5), "first notice");
        Play.Press<UiFeverDesc>("BtnCancel");
        Play.Wait(2);
        Assert.True(Ev.SpinUntil(() => FeverManager.ins.feverLevel == 3, 100));
        Assert.True(Play.Until(() => Play.Find<UiFeverDesc>() != null, 5), "second notice");
    }
}
