// Account and settings jobs: saving, Google Play start and cloud save, linking a guest, leaderboards and rank,
// options, the back key and the debug panel, played through the scenes the host builds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the account and settings flows end to end through Play and EngineHost. It then checks the
/// results in the local save, read back through PSaveKit from player prefs, and in the Play Games
/// save file under the data folder. The constructor routes every engine log line into a list for
/// the test, which tests search for exceptions, OpenURL lines and leaderboard calls, and Dispose
/// detaches it. Helpers chain the usual steps: Continue goes from Title into the game, Relaunch
/// restarts the app on the same data, and Answer waits for the message box and presses one of its
/// buttons.
/// </summary>
public class AccountTests : IDisposable
{
    /// <summary>
    /// Every line the engine logs during one test; xUnit creates a new instance per test, so the
    /// list starts empty each time.
    /// </summary>
    readonly List<string> log = new List<string>();

    public AccountTests() { EngineHost.Log = log.Add; }
    /// <summary>
    /// Detaching the log keeps later tests' output out of this list.
    /// </summary>
    public void Dispose() => EngineHost.Log = null;

    // ---------------- helpers ----------------

    /// <summary>From Title with a login mode kept: touch to fight into the game.</summary>
    static void Continue()
    {
        Play.TouchToFight();
        // The shop opens after touching to fight, so it is closed to leave the game screen
        // uncovered.
        Play.CloseShop();
    }

    /// <summary>A new launch of the app on the same data folder, into the game.</summary>
    static void Relaunch()
    {
        Play.Relaunch();
        Play.Title();
        Continue();
    }

    static PSaveKit Local(string key)
    {
        // The bool that LoadFromPlayerPrefs returns is ignored, so when nothing loads, the kit's
        // getters give their defaults.
        var kit = new PSaveKit();
        kit.LoadFromPlayerPrefs(key);
        return kit;
    }

    // The Play Games stand-in's local player (env GPG_PLAYER) and its saved-game file.
    static string Player => Environment.GetEnvironmentVariable("GPG_PLAYER") is { Length: > 0 } n ? n : "player";
    /// <summary>
    /// For example, with GPG_PLAYER unset this is the data folder joined with
    /// gpg_player_defaultSave.bin.
    /// </summary>
    static string CloudFile => Path.Combine(EngineHost.DataPath, "gpg_" + Player + "_defaultSave.bin");

    static PSaveKit Cloud()
    {
        var kit = new PSaveKit();
        // With no file yet, the kit is left unloaded, so a test reading it sees defaults.
        if (File.Exists(CloudFile)) kit.Load(File.ReadAllBytes(CloudFile));
        return kit;
    }

    /// <summary>
    /// The coin amount is kept as text, so tests compare strings such as "987654321" rather than
    /// BigInt values.
    /// </summary>
    static string Gold(PSaveKit kit) => kit.GetString(DataKey.PlayerCoin, "");

    /// <summary>
    /// The ?. gives null when no message box is open, which callers use to test whether one is
    /// showing.
    /// </summary>
    static string Msg() => Play.Find<UiMsg>()?.lbMsg.text;

    static void Answer(string button)
    {
        // Fails the test with "a question" if no message box appears within Play.Until's default
        // wait.
        Assert.True(Play.Until(() => Play.Find<UiMsg>() != null), "a question");
        Play.Press<UiMsg>(button);
        // One more second gives the answer's effect a frame to run before the caller checks it.
        Play.Wait(1);
    }

    /// <summary>A button on a hidden panel that an outer button calls (Scenes.OuterButtons), as the host presses it.</summary>
    static void PressOuter<T>(string method) where T : MonoBehaviour
    {
        // Fails first if the method is not one of the scene's outer buttons, rather than calling a
        // handler that no button reaches.
        Assert.Contains(typeof(T).Name + "." + method, Scenes.OuterButtons);
        // Invokes the public parameterless handler on the hidden object named after T, as the
        // outer button would, then Step runs a frame.
        typeof(T).GetMethod(method).Invoke(Scenes.Hidden(typeof(T).Name), null);
        EngineHost.Step();
    }

    // ---------------- jobs ----------------

    [Fact]
    public void SaveEvery300SecondsAndOnPauseAndANewLaunchContinues()
    {
        Play.NewGuestGame();
        // A purchase saves at once.
        PlayerInfo.Ins.SetGold(new BigInt("1000000000000")); PlayerInfo.Ins.SetPiece(new BigInt("1000000000000")); PlayerInfo.Ins.SetJewel(100000);
        // No wait follows the purchase, so the owned ship index must already be in the stored
        // save.
        Assert.True(GameCore.BuyShipAndEquip(2).isSuccess);
        Assert.Contains(2, Local(LoginHelper.SAVE_KEY).GetObject(DataKey.SHIP_UPGRADE_HAS_SHIP_INDEX, new List<int>()));

        // At 285 s the stored coin still differs from this value; 15 s later, at 300 s, it has
        // been written.
        PlayerInfo.Ins.SetGold(new BigInt("987654321"));
        Play.Wait(285);
        Assert.NotEqual("987654321", Gold(Local(LoginHelper.SAVE_KEY)));
        Play.Wait(15);
        Assert.Equal("987654321", Gold(Local(LoginHelper.SAVE_KEY)));

        PlayerInfo.Ins.SetGold(new BigInt("55555"));
        // Only the pause can have written 55555, because Relaunch starts over from what is on
        // disk.
        EngineHost.SendApplicationPause(true);
        Relaunch();
        Assert.Equal(new BigInt("55555"), PlayerInfo.Ins.Gold);
    }

    [Fact]
    public void ASaveHoldingAnotherKindOfObjectIsNotLoaded()
    {
        Play.Fresh();
        var kit = new PSaveKit();
        // A kit holding a System.Version object is data of another kind; saving it succeeds, but
        // player prefs, file and byte loads must each refuse it.
        kit.SetObject(1, new Version(1, 2));
        Assert.True(kit.SaveToPlayerPrefs("other") && kit.Save("other.bin"));
        Assert.False(new PSaveKit().LoadFromPlayerPrefs("other"));
        Assert.False(new PSaveKit().Load("other.bin"));
        Assert.False(new PSaveKit().Load(kit.ToByteArray()));
    }

    [Fact]
    public void GooglePlayStartOffersGuestOrCloudDataAndKeepsTheChoice()
    {
        Play.NewGuestGame();
        PlayerInfo.Ins.SetGold(new BigInt("1111"));
        // Stores 1111 as the guest data that the conflict dialog will show.
        SaveManager.ins.Save();
        // Log out (options), then sign in with Google Play while the guest save is there.
        Play.Press<UiSimpleBtn>("BtnOpenOptionUI");
        Play.Wait(1);
        Play.Press<UiOption>("BtnLogout");
        Answer("BtnYes");
        Assert.True(Play.Until(() => Play.Find<UiSelectLoginMode>() != null), "login choice");
        Play.Wait(400);                                    // past an autosave's time: none runs in Title
        // Any exception logged during the long wait in Title fails the test here.
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
        Play.Press<UiSelectLoginMode>("BtnSelected_GooglePlay");
        Assert.True(Play.Until(() => Play.Find<UiAskResolveDataConflict>() != null), "conflict asked");
        var ask = Play.Find<UiAskResolveDataConflict>();
        // Both sides of the conflict must show some text; the exact wording is not checked.
        Assert.NotEqual("", ask.mLbGuest.text);
        Assert.NotEqual("", ask.mLbCloud.text);

        // Choosing the guest data keeps the 1111, switches the mode to Google Play, removes the
        // guest copy and writes the same gold to the cloud file.
        Play.Press<UiAskResolveDataConflict>("BtnUseGuestData");
        Continue();
        Assert.Equal(new BigInt("1111"), PlayerInfo.Ins.Gold);
        Assert.Equal(LoginMode.GOOGLE_PLAY, LoginHelper.Mode);
        Assert.False(LoginHelper.ExistGuestData());
        Assert.Equal("1111", Gold(Cloud()));
    }

    [Fact]
    public void GuestLinksGooglePlayFromTheLeaderboardButton()
    {
        Play.NewGuestGame();
        PlayerInfo.Ins.SetGold(new BigInt("2222"));
        Play.Press<UiSimpleBtn>("BtnOpenLeaderBoardUI");
        // A guest pressing the leaderboard gets the not-active message, and Yes links the account
        // to Google Play.
        Assert.Equal(global::Msg.LEADERBOARD_NOT_ACTIVE_IN_GUEST_AOS, Msg());
        Answer("BtnYes");
        Play.Wait(2);
        // The cloud is empty: the guest data stays and goes to the cloud under Google Play.
        Assert.Equal(LoginMode.GOOGLE_PLAY, LoginHelper.Mode);
        Assert.Equal("2222", Gold(Cloud()));

        Play.Press<UiSimpleBtn>("BtnOpenLeaderBoardUI");
        // Now linked, the same button reaches the leaderboard, which shows up in the log as
        // ShowLeaderboardUI.
        Assert.Contains("ShowLeaderboardUI", log);
    }

    [Fact]
    public void LinkingOverACloudSaveAsksAndTheCloudChoiceReloadsTitle()
    {
        Play.Fresh();
        Play.Title();
        Assert.True(Play.Until(() => Play.Find<UiSelectLoginMode>() != null), "login choice");
        Play.Press<UiSelectLoginMode>("BtnSelected_GooglePlay");
        Continue();
        PlayerInfo.Ins.SetGold(new BigInt("7777"));
        SaveManager.ins.Save();
        // A first Google Play launch stores 7777; deleting the mode makes the next launch ask for
        // a login again.
        LoginHelper.DeleteMode();
        Play.Relaunch();
        Play.Title();
        Assert.True(Play.Until(() => Play.Find<UiSelectLoginMode>() != null), "login choice");
        Play.Press<UiSelectLoginMode>("BtnSelected_Guest");
        Answer("BtnYes");
        Continue();
        // Playing as a guest this time starts from zero gold, so the 7777 copy exists only in the
        // cloud.
        Assert.Equal(new BigInt("0"), PlayerInfo.Ins.Gold);

        Play.Press<UiSimpleBtn>("BtnOpenLeaderBoardUI");
        Answer("BtnYes");
        // Linking from the leaderboard finds that cloud save and asks within 5 s; choosing the
        // cloud reloads Title, after which the 7777 is back under Google Play.
        Assert.True(Play.Until(() => Play.Find<UiAskResolveDataConflict>() != null, 5), "conflict asked");
        Play.Press<UiAskResolveDataConflict>("BtnUseCloudData");
        Assert.True(Play.Until(() => Play.Find<TitleManager>() != null), "back at Title");
        Continue();
        Assert.Equal(LoginMode.GOOGLE_PLAY, LoginHelper.Mode);
        Assert.Equal(new BigInt("7777"), PlayerInfo.Ins.Gold);
    }

    [Fact]
    public void RankIsCheckedAndItsChangeShown()
    {
        Play.Fresh();
        Play.Title();
        Assert.True(Play.Until(() => Play.Find<UiSelectLoginMode>() != null), "login choice");
        Play.Press<UiSelectLoginMode>("BtnSelected_GooglePlay");
        Continue();
        Play.ClosePage();
        // A strong weapon (as the debug panel sets it), then spin until the stage-10 boss dies: its kill reports the
        // scores and checks the rank at once, before the first timed check (60 s); the first check of a run shows it.
        Ship.ins.Upgrade(20, 0);
        // At most 30 drags, each followed by a second of game time, stopping once ten monsters
        // have died.
        for (int i = 0; i < 30 && (int)PlayerInfo.Ins.monsterKillCount < 10; i++) { Play.Drag(800, 0, 800, 1900); Play.Wait(1); }
        // Shows that the rank popup comes from the kill's own check, not from the first timed
        // check.
        Assert.True(Time.time < 60);
        Assert.True(Play.Until(() => Play.Find<UiSocialRank>() != null, 5), "rank shown");
        // Alone on the board, the player is first; the colour tag marks the rank green.
        Assert.Contains("Rank : [00ff00]1", Play.Find<UiSocialRank>().mLbRank.text);
        Play.Press<UiSocialRank>("BtnCancel");
        Play.Wait(2);
        // The Play Games scores file, one tab-separated line per score giving board id, player and
        // score, as the appends below write.
        string scores = Path.Combine(EngineHost.DataPath, "gpg_scores.txt");

        // Another player passes us: the next check (300 s later) shows the lost place.
        File.AppendAllText(scores, "YOUR_LEADERBOARD_ID_MONSTER_KILL\tlocal_rival\t100000\n");
        Play.Wait(290);
        // At 290 s the next check has not yet run; it must show the change within 20 s more.
        Assert.Null(Play.Find<UiSocialRank>());
        Assert.True(Play.Until(() => Play.Find<UiSocialRank>() != null, 20), "rank change shown");
        Assert.Contains("Rank : 2", Play.Find<UiSocialRank>().mLbRank.text);
        // ▼1 shows a loss of one place.
        Assert.Contains("▼1", Play.Find<UiSocialRank>().mLbRank.text);

        // A second one passes us: the popup names the nearest player above (rank 2), not the top one.
        Play.Press<UiSocialRank>("BtnCancel");
        // A score of 500 sits below the rival's 100000 but above the player, giving rank 3, and
        // the description must name this player as "neighbour".
        File.AppendAllText(scores, "YOUR_LEADERBOARD_ID_MONSTER_KILL\tlocal_neighbour\t500\n");
        Play.Wait(290);
        Assert.True(Play.Until(() => Play.Find<UiSocialRank>() != null, 20), "second change shown");
        Assert.Contains("Rank : 3", Play.Find<UiSocialRank>().mLbRank.text);
        Assert.Equal(string.Format(global::Msg.UPPER_RANKER_X, "neighbour"), Play.Find<UiSocialRank>().mLbDesc.text);
    }

    [Fact]
    public void GoldGainedCountsForTheLeaderboardAcrossLaunches()
    {
        Play.NewGuestGame();
        PlayerInfo.Ins.PlusGold(new BigInt(123456));
        // The collector reports 12 for the 123456 gold gained, and Reopen must bring back the same
        // 12.
        Assert.Equal(12, DataCollector.ins.AmountGoldForLeaderboard);
        Play.Reopen();
        Assert.Equal(12, DataCollector.ins.AmountGoldForLeaderboard);
    }

    [Fact]
    public void OptionsMuteSwitchLanguageAndOpenLinks()
    {
        Play.NewGuestGame();
        Play.Press<UiSimpleBtn>("BtnOpenOptionUI");
        Play.Wait(1);
        Play.Press<UiOption>("BtnBGM");
        Play.Press<UiOption>("BtnFX");
        // Each of the two presses turns on one of the two mutes.
        Assert.True(PSoundManager.ins.muteBgm && PSoundManager.ins.muteEffect);
        Play.Press<UiOption>("BtnReview");
        Play.Press<UiOption>("BtnReport");
        // The two link buttons each open a URL, which the log records as an OpenURL line with a
        // market and a mailto address.
        Assert.Contains(log, l => l.StartsWith("OpenURL market://"));
        Assert.Contains(log, l => l.StartsWith("OpenURL mailto:"));
        Play.Press<UiOption>("BtnCreadits");
        Assert.NotNull(Play.Find<UiOption_Credits>());
        Play.Press<UiOption_Credits>("BtnCancel");
        Play.Wait(1);

        Play.Press<UiOption>("BtnLanguage");
        Play.Wait(1);
        Play.Press<UiOption_Language>("BtnSpanish");
        // The change shows its message in Spanish and relabels the open UI before the message is
        // answered.
        Assert.Equal("Idioma cambiado.", Msg());
        Assert.Equal("Velocidad de giro", UiInfo.ins.lbSpinSpeed.text);
        Answer("BtnYes");
        PSoundManager.ins.volumeEffect = 0.5f;	// a stored effect volume of half

        // A new launch must restore both mutes, the stored effect volume on the ship's sound box,
        // and the language.
        Play.Relaunch();
        Play.Title();
        Continue();
        Assert.True(PSoundManager.ins.muteBgm && PSoundManager.ins.muteEffect);
        Assert.Equal(0.5f, Ship.ins.spinObject.GetComponentInChildren<PSoundBox>().GetComponent<AudioSource>().volume);
        Assert.Equal(SystemLanguage.Spanish, LocalLanguage.currentLanguage);
        Assert.Equal("Velocidad de giro", UiInfo.ins.lbSpinSpeed.text);
        Play.Press<UiSimpleBtn>("BtnOpenOptionUI");
        Play.Wait(1);
        Play.Press<UiOption>("BtnLanguage");
        Play.Wait(1);
        Play.Press<UiOption_Language>("BtnEnglish");
        // The label changes as soon as English is pressed, without answering the message.
        Assert.Equal("Spin Speed", UiInfo.ins.lbSpinSpeed.text);
    }

    [Fact]
    public void ResetAsksFirstThenStartsOverAtTitle()
    {
        Play.NewGuestGame();
        PlayerInfo.Ins.SetGold(new BigInt("4444"));
        SaveManager.ins.Save();
        Play.Press<UiSimpleBtn>("BtnOpenOptionUI");
        Play.Wait(1);
        Play.Press<UiOption>("BtnReset");
        // No keeps the 4444 gold; Yes goes back to Title with the local save emptied.
        Answer("BtnNo");
        Assert.Equal(new BigInt("4444"), PlayerInfo.Ins.Gold);
        Play.Press<UiOption>("BtnReset");
        Answer("BtnYes");
        Assert.True(Play.Until(() => Play.Find<TitleManager>() != null), "back at Title");
        Assert.True(Local(LoginHelper.SAVE_KEY).IsEmptyData);
    }

    [Fact]
    public void BackKeyClosesTheTopPopupThenAsksToSaveAndQuit()
    {
        Play.NewGuestGame();
        PlayerInfo.Ins.SetGold(new BigInt("3333"));
        Play.Press<UiSimpleBtn>("BtnOpenOptionUI");
        Play.Wait(1);
        // The first tutorial page is open below the options: only the top one closes.
        Assert.NotNull(Play.Find<UiTutorial>());
        EngineHost.PressKey(KeyCode.Escape);
        Play.Wait(1);
        Assert.Null(Play.Find<UiOption>());
        Assert.NotNull(Play.Find<UiTutorial>());
        // The first press only closes a popup; the quit question has not been asked yet.
        Assert.Null(Play.Find<UiMsg>());

        // Each further press closes the next popup; with none left it asks to save and quit.
        for (int i = 0; i < 10 && Msg() == null; i++)
        {
            EngineHost.PressKey(KeyCode.Escape);
            Play.Wait(1);
        }
        Assert.Null(Play.Find<UiTutorial>());
        Assert.Equal(global::Msg.ASK_QUIT_APPLICATION_SAVE, Msg());
        Answer("BtnYes");
        Assert.True(EngineHost.QuitRequested);
        // Yes saves before quitting, so the 3333 that was set but never saved is in storage.
        Assert.Equal("3333", Gold(Local(LoginHelper.SAVE_KEY)));
    }

    [Fact]
    public void DebugPanelSetsValuesFromItsFields()
    {
        Play.NewGuestGame();
        Assert.Null(Play.Find<UiDebug>());
        // The debug panel starts hidden and opens through an outer button.
        PressOuter<UiDebug>("BtnToggle");
        Play.Wait(1);
        var debug = Play.Find<UiDebug>();
        // Each field is filled before its button is pressed, because the button reads the field.
        debug.uiInputGold.value = "123456789"; Play.Press<UiDebug>("BtnMoneySet");
        debug.uiInputPiece.value = "5000"; Play.Press<UiDebug>("BtnPieceSet");
        debug.uiInpugJewel.value = "777"; Play.Press<UiDebug>("BtnJewelSet");
        debug.uiInputStar.value = "55"; Play.Press<UiDebug>("BtnStarUp");
        // The slider's change handler is called explicitly before Apply; the test then expects 596
        // shown and 596.5 × 6 = 3579 per second on the spin object, to one decimal place.
        debug.uiSlider.value = 0.5f; Play.Press<UiDebug>("OnChangedSpinSpeed");
        Play.Press<UiDebug>("BtnApplySpinSpeed");
        Assert.Equal(new BigInt("123456789"), PlayerInfo.Ins.Gold);
        Assert.Equal(new BigInt("5000"), PlayerInfo.Ins.piece);
        Assert.Equal(777, (int)PlayerInfo.Ins.Jewel);
        Assert.Equal(55, (int)PlayerInfo.Ins.Star);
        Assert.Equal("596", debug.lbCurSpeed.text);
        Assert.Equal(596.5f * 6, Ship.ins.spinObject.spinPerSec, 1);

        Play.Press<UiDebug>("BtnMeteor");
        Play.Wait(1);
        // The meteor button closes the panel and makes the meteor tappable at once.
        Assert.Null(Play.Find<UiDebug>());
        Assert.True(Meteor.ins.isTouchAble);

        PressOuter<UiDebug>("BtnToggle");
        Play.Wait(1);
        Play.Find<UiDebug>().uiInputSpinAtk.value = "5";
        Play.Press<UiDebug>("BtnSetSpinAtk");
        // Setting the spin attack asks the app to quit; after a relaunch the weapon index is 5.
        Assert.True(EngineHost.QuitRequested);
        Relaunch();
        Assert.Equal(5, Ship.ins.spinAtkIndex);
    }

    // ---------------- rules and error paths ----------------

    [Fact]
    public void LoadAutoCompaireKeepsTheCopyWithMorePlayTime()
    {
        Play.Fresh();
        PGoogleGame.ins.Login(null);
        // Logs in with no callback and readies the save manager; the local copy below is stored
        // under the resulting player id.
        SaveManager.Ready();
        PSaveKit Kit(string playtime, string gold)
        {
            var kit = new PSaveKit();
            kit.SetString(DataKey.SAVEMANAGER_DATETIME, playtime);
            kit.SetString(DataKey.PlayerCoin, gold);
            return kit;
        }
        // The local copy has 1 hour of play and 100 gold. Each call compares against it, so 2
        // hours gives 200, and then 30 minutes gives back 100, not the 200 from the first call.
        Kit("01:00:00", "100").SaveToPlayerPrefs(GmSocial.PlayerId);
        SaveManager.ins.LoadAutoCompaire(Kit("02:00:00", "200").ToByteArray());
        Assert.Equal("200", Gold(SaveManager.ins.data));
        SaveManager.ins.LoadAutoCompaire(Kit("00:30:00", "50").ToByteArray());
        Assert.Equal("100", Gold(SaveManager.ins.data));
    }

    [Fact]
    public void GuestCannotOpenTheLeaderboardWithoutLinking()
    {
        Play.NewGuestGame();
        Play.Press<UiSimpleBtn>("BtnOpenLeaderBoardUI");
        // Escape closes the linking question without an answer: the mode stays guest, no
        // leaderboard opens and no cloud file is written.
        EngineHost.PressKey(KeyCode.Escape);
        Play.Wait(2);
        Assert.Null(Play.Find<UiMsg>());
        Assert.Equal(LoginMode.GUEST, LoginHelper.Mode);
        Assert.DoesNotContain("ShowLeaderboardUI", log);
        Assert.False(File.Exists(CloudFile));
        // Nor does the timed rank check show a guest a rank.
        Play.Wait(65);
        // The 65 s wait passes the first timed check at 60 s.
        Assert.Null(Play.Find<UiSocialRank>());
    }

    [Fact]
    public void BackKeyInTitleAsksOnlyToQuit()
    {
        Play.Fresh();
        Play.Title();
        Assert.True(Play.Until(() => Play.Find<UiSelectLoginMode>() != null), "login choice");
        EngineHost.PressKey(KeyCode.Escape);
        Play.Wait(1);
        // In Title the question is the plain quit rather than save-and-quit, and quitting leaves
        // the local save empty.
        Assert.Equal(global::Msg.ASK_QUIT_APPLICATION, Msg());
        Answer("BtnYes");
        Assert.True(EngineHost.QuitRequested);
        Assert.True(Local(LoginHelper.SAVE_KEY).IsEmptyData);
    }
}
