// Test harness: runs the game the way host/ does (same scenes, prefabs and frame loop) on a fresh data folder.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static Play()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineHost.BuildScene = Scenes.Build;
        EngineHost.LoadAsset = Prefabs.Load;
    }

    /// <summary>A clean engine on a new, empty data folder (no save, no PlayerPrefs).</summary>
    public static void Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        EngineHost.DataPath = dir;
        Relaunch();
    }

    /// <summary>Ends every object, as when the app is closed, keeping the data folder.</summary>
    public static void Relaunch()
    {
        EngineHost.Reset();
        // A new process syncs the time again (PRealDate keeps it in statics; game time restarts at 0).
        typeof(PRealDate).GetProperty("IsReady").SetValue(null, false);
        typeof(PRealDate).GetProperty("_isTrying", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Homework.mFinished = false;	// the offline reward is taken once per run of the app
    }

    public static void Title()
    {
        SceneManager.LoadScene("Title");
        EngineHost.Step();
    }

    public static void Wait(float seconds) => EngineHost.Run(seconds);

    /// <summary>Waits until the condition holds, at most the given game time.</summary>
    public static bool Until(Func<bool> done, float seconds = 30)
    {
        for (float t = 0; t < seconds; t += EngineHost.FrameStep)
        {
            if (done()) return true;
            EngineHost.Step();
        }
        return done();
    }

    /// <summary>The first active behaviour of type T, or null.</summary>
    public static T Find<T>() where T : class =>
        EngineHost.Roots.Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<T>()).FirstOrDefault();

    /// <summary>Calls a button handler by name on the first active T, as its NGUI button does, then runs a frame.</summary>
    public static void Press<T>(string method) where T : class
    {
        var target = Find<T>();
        Assert.True(target != null, "no active " + typeof(T).Name);
        typeof(T).GetMethod(method, BindingFlags.Public | BindingFlags.Instance).Invoke(target, null);
        EngineHost.Step();
    }

    public static void Tap(float x, float y)
    {
        EngineHost.SetTouches(new Touch(TouchPhase.Ended, new Vector3(x, y)));
        EngineHost.SetMouse(true, new Vector3(x, y)); EngineHost.Step();
        EngineHost.SetMouse(false, new Vector3(x, y)); EngineHost.Step();
    }

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        var from = new Vector3(x1, y1); var to = new Vector3(x2, y2);
        int n = (int)Math.Round(0.3f / EngineHost.FrameStep);
        for (int i = 0; i <= n; i++) { EngineHost.SetMouse(true, from + (to - from) * ((float)i / n)); EngineHost.Step(); }
        EngineHost.SetMouse(false, to); EngineHost.Step();
    }

    /// <summary>
    /// Launch to the login choice, pick guest, accept the warning (no save yet), touch to fight: scene Game; then the
    /// special shop that opens on the first run is closed, unless keepShop.
    /// </summary>
    public static void NewGuestGame(bool keepShop = false)
    {
        Fresh();
        Title();
        Assert.True(Until(() => Find<UiSelectLoginMode>() != null), "login choice");
        Press<UiSelectLoginMode>("BtnSelected_Guest");
        Assert.True(Until(() => Find<UiMsg>() != null), "guest warning");
        Press<UiMsg>("BtnYes");
        TouchToFight();
        if (!keepShop) CloseShop();
    }

    /// <summary>Closes the special shop that the first run of the game opens over the fight, if it opens.</summary>
    public static void CloseShop()
    {
        if (Until(() => Find<UiSpecialShop>() != null, 2)) Press<UiSpecialShop>("BtnCancel");
        Wait(2);
    }

    /// <summary>Taps the tutorial page, once it shows, until it closes (the first tap may only finish the typing).</summary>
    public static void ClosePage()
    {
        Assert.True(Until(() => Find<UiTutorial>() != null, 5), "tutorial page");
        for (int i = 0; i < 3 && Find<UiTutorial>() != null; i++) { Press<UiTutorial>("BtnCancel"); Wait(0.5f); }
        Assert.Null(Find<UiTutorial>());
    }

    /// <summary>The tutorial steps in the order TutorialManager runs them.</summary>
    public static readonly string[] Steps = { "tutorial_how_to", "tutorial_weapon_upgrade", "tutorial_trooper_buy", "tutorial_bombing_buy",
        "tutorial_spin_speed_upgrade", "tutorial_desc_archievement", "tutorial_pingpong", "tutorial_shop", "tutorial_meteor", "tutorial_inbound",
        "tutorial_star_using", "tutorial_fever_show", "tutorial_ultrafeverActive" };

    /// <summary>Marks the first n tutorial steps done in a save, as GameFlag writes them.</summary>
    public static void Done(PSaveKit kit, int n) => kit.SetObject(DataKey.Falg_Saved, Steps.Take(n).ToList());

    /// <summary>A guest whose save has the first steps of the tutorial done (all by default), plus the given changes, in scene Game.</summary>
    public static void Veteran(Action<PSaveKit> edit = null, int steps = 13)
    {
        NewGuestGame();
        Reopen(k => { Done(k, steps); edit?.Invoke(k); });
    }

    /// <summary>Touch to fight: waits for the prompt, taps, and waits until scene Game runs.</summary>
    public static void TouchToFight()
    {
        Assert.True(Until(() => Find<UiTouchToFight>() != null, 40), "touch to fight");
        Wait(1);
        Tap(540, 960);
        Assert.True(Until(() => GameManager.ins != null && Controller.ins != null && Controller.ins.active), "game started");
    }

    /// <summary>The app closed (it saves on quit), edit given the guest save it wrote, and launched again on the same data, back in scene Game.</summary>
    public static void Reopen(Action<PSaveKit> edit = null)
    {
        EngineHost.SendApplicationQuit();
        if (edit != null)
        {
            var kit = new PSaveKit();
            Assert.True(kit.LoadFromPlayerPrefs(LoginHelper.SAVE_KEY), "guest save");
            edit(kit);
            kit.SaveToPlayerPrefs(LoginHelper.SAVE_KEY);
        }
        Relaunch();
        Title();
        TouchToFight();
        Wait(1);
    }
}
