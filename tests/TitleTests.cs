// The start (scene Title): boot, version check, time sync, login selection, guest start, touch to fight.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class TitleTests
{
    /// <summary>
    /// True only while a message box is shown with exactly this text.
    /// </summary>
    static bool Msg_(string text) => Play.Find<UiMsg>() is UiMsg m && m.lbMsg.text == text;
    /// <summary>
    /// The text of the ready message that the title screen shows.
    /// </summary>
    static string ReadyText => UiReadyMsg.ins.lbMent.text;

    /// <summary>A first launch on a new data folder, up to the login choice, where the player picks guest.</summary>
    static void GuestChosen()
    {
        Play.Fresh();
        Play.Title();
        Assert.True(Play.Until(() => Play.Find<UiSelectLoginMode>() != null, 5), "login choice");
        Play.Press<UiSelectLoginMode>("BtnSelected_Guest");
    }

    [Fact]
    public void BootLoadsTablesReadiesServicesAndRunsTitleAnimation()
    {
        Play.Fresh();
        Play.Title();
        // Checked right after the first frame, before any timed step.
        Assert.Equal("Preparing the world...", ReadyText);
        var title = Play.Find<TitleManager>();
        Assert.True(PSoundManager.ins.isPlayingBgm);
        Assert.True(title.anim3.gameObject.activeSelf && !title.anim1.gameObject.activeSelf);
        // After 3.1 s the intro animation has ended and the background and first animation show.
        Play.Wait(3.1f);
        Assert.False(title.anim3.gameObject.activeSelf);
        Assert.True(title.goBackground.activeSelf);
        Assert.Equal("animation", title.anim1.AnimationName);
        Play.Wait(3);
        Assert.Equal("TITLE_start", title.anim2.AnimationName);
        Play.Wait(1.2f);
        Assert.Equal("TITLE_IDLE", title.anim2.AnimationName);
        Assert.True(title.anim2.loop);
        // Table loading and the game services must all have run during boot.
        Assert.True(DicEnemy.MaxIndex > 1);
        Assert.NotNull(PlayerInfo.Ins);
        Assert.NotNull(SaveManager.ins);
        Assert.NotNull(PUnityInApp.ins);
        Assert.NotNull(PAdManager.ins);
    }

    [Fact]
    public void VersionEqualToTheCodesGoesOnToTheLogin()
    {
        // With no Responder set, the check goes on to the login choice without showing any
        // message.
        Play.Fresh();
        Play.Title();
        Assert.True(Play.Until(() => Play.Find<UiSelectLoginMode>() != null, 5), "login choice");
        Assert.Null(Play.Find<UiMsg>());
        Assert.Equal(global::Msg.LOGIN_SELECT, ReadyText);
    }

    [Fact]
    public void NewerVersionAsksToUpdateThenOpensTheStoreAndQuits()
    {
        // Gathers engine log lines so the store URL can be seen. The finally block detaches it so
        // later tests don't write into this list.
        var log = new List<string>();
        EngineHost.Log = log.Add;
        try
        {
            Play.Fresh();
            // The version request gets "9.0.0", newer than the build; every other request gets
            // "ok".
            using (new Responder(line => line.Contains("spin_aos_ver") ? (200, "9.0.0") : (200, "ok")))
            {
                Play.Title();
                Assert.True(Play.Until(() => Msg_(global::Msg.NEW_VERSION_ABLE), 5), "update message");
            }
            Play.Press<UiMsg>("BtnYes");
            Assert.True(Play.Until(() => EngineHost.QuitRequested, 3), "quit");
            Assert.Contains(log, l => l.StartsWith("OpenURL market://"));
            Assert.Null(Play.Find<UiSelectLoginMode>());
        }
        finally { EngineHost.Log = null; }
    }

    [Fact]
    public void UnreachableServerAsksAndYesRetries()
    {
        Play.Fresh();
        // Every request fails here, so Yes retries and the same question comes back. After
        // disposal the proxy is restored, and the next Yes gets through.
        using (Responder.Closed())
        {
            Play.Title();
            Assert.True(Play.Until(() => Msg_(global::Msg.VERSION_CEHCKING_URL_CONNECT_FAIL), 5), "retry message");
            Play.Press<UiMsg>("BtnYes");
            Assert.True(Play.Until(() => Msg_(global::Msg.VERSION_CEHCKING_URL_CONNECT_FAIL), 3), "asked again");
        }
        Play.Press<UiMsg>("BtnYes");
        Assert.True(Play.Until(() => Play.Find<UiSelectLoginMode>() != null, 3), "login choice after retry");
    }

    [Fact]
    public void TimeSyncTakesTheDateHeaderThenFollowsGameTime()
    {
        Play.Fresh();
        Play.Title();
        Assert.True(Play.Until(() => PRealDate.IsReady, 5), "time synced");
        // The synced time is the Date header's UTC time plus 9 hours, within 5 s.
        var korea = DateTime.UtcNow.AddHours(9);
        Assert.InRange((PRealDate.Time - korea).TotalSeconds, -5, 5);
        var before = PRealDate.Time;
        Play.Wait(60);
        // Once synced, the time follows game time: a 60 s wait moves it 60 s, within 0.1 s.
        Assert.InRange((PRealDate.Time - before).TotalSeconds, 59.9, 60.1);
    }

    [Fact]
    public void TimeSyncFailureAsksAgainAndYesRetries()
    {
        Play.Fresh();
        // The version check passes, but every other request gets 503, so time sync fails and the
        // clock stays unset.
        using (new Responder(line => line.Contains("spin_aos_ver") ? (200, "1.13.29") : (503, "")))
        {
            Play.Title();
            Assert.True(Play.Until(() => Msg_(global::Msg.SYNCHRONIZE_TIME_FAIL_AGAIN), 5), "time sync message");
            Assert.False(PRealDate.IsReady);
        }
        Play.Press<UiMsg>("BtnYes");
        Assert.True(Play.Until(() => Play.Find<UiSelectLoginMode>() != null, 3), "login choice after retry");
        Assert.True(PRealDate.IsReady);
    }

    [Fact]
    public void ChosenLoginModeIsKeptForTheNextLaunch()
    {
        GuestChosen();
        Assert.True(Play.Until(() => Play.Find<UiMsg>() != null, 3), "guest warning");
        Play.Press<UiMsg>("BtnYes");
        Assert.True(Play.Until(() => Play.Find<UiTouchToFight>() != null, 3), "touch to fight");
        // PlayerPrefs.txt holds each key and value separated by a tab.
        Assert.Contains("emcoskwMode\tGUEST", File.ReadAllText(Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt")));

        Play.Relaunch();
        Play.Title();
        bool asked = false;
        // asked records any frame that showed the login choice or a message, so a flash of either
        // still fails the test.
        Assert.True(Play.Until(() => { asked |= Play.Find<UiSelectLoginMode>() != null || Play.Find<UiMsg>() != null; return Play.Find<UiTouchToFight>() != null; }, 5), "touch to fight");
        Assert.False(asked);
    }

    [Fact]
    public void GuestWithoutSaveIsWarnedAndYesStartsANewGame()
    {
        GuestChosen();
        Assert.True(Play.Until(() => Msg_(global::Msg.GUEST_MODE_WARNING), 3), "guest warning");
        Assert.True(Play.Find<UiMsg>().goYesOrNo.activeSelf);
        Play.Press<UiMsg>("BtnYes");
        Assert.True(Play.Until(() => Play.Find<UiTouchToFight>() != null, 3), "touch to fight");
        // A new guest game starts with an empty save.
        Assert.True(SaveManager.ins.data.IsEmptyData);
        Assert.True(Play.Until(() => Play.Find<UiReadyMsg>() == null, 3), "ready message gone");
    }

    [Fact]
    public void GuestWarningNoGoesBackToTheSelection()
    {
        GuestChosen();
        Assert.True(Play.Until(() => Msg_(global::Msg.GUEST_MODE_WARNING), 3), "guest warning");
        Play.Press<UiMsg>("BtnNo");
        Assert.True(Play.Until(() => Play.Find<UiSelectLoginMode>() != null, 3), "login choice again");
        Assert.Null(Play.Find<UiMsg>());
        Play.Wait(2);
        Assert.Null(Play.Find<UiTouchToFight>());
    }

    [Fact]
    public void TouchAfterThePromptLoadsSceneGame()
    {
        GuestChosen();
        Assert.True(Play.Until(() => Play.Find<UiMsg>() != null, 3), "guest warning");
        Play.Press<UiMsg>("BtnYes");
        Assert.True(Play.Until(() => Play.Find<UiTouchToFight>() != null, 3), "touch to fight");
        Play.Wait(1);
        Assert.NotNull(Play.Find<TitleManager>());
        Play.Tap(540, 960);
        // The tap loads scene Game, and the title manager is gone afterwards.
        Assert.True(Play.Until(() => Play.Find<GameScene>() != null && GameManager.ins != null && Controller.ins.active, 10), "game started");
        Assert.Null(Play.Find<TitleManager>());
    }
}

/// <summary>A web server for one test, set as http_proxy: answers each request line with (status, body).
/// Disposing stops it and restores http_proxy.</summary>
sealed class Responder : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free port, which is then written into http_proxy.
    /// </summary>
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly string oldProxy = Environment.GetEnvironmentVariable("http_proxy");

    public Responder(Func<string, (int, string)> answer)
    {
        listener.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        // The thread is a background one so it never keeps the process alive. With no answer, the
        // listener stops at once, leaving a port that refuses connections.
        if (answer != null) new Thread(() => Serve(answer)) { IsBackground = true }.Start();
        else listener.Stop();
    }

    /// <summary>http_proxy set to a closed port: every request fails.</summary>
    public static Responder Closed() => new Responder(null);

    void Serve(Func<string, (int, string)> answer)
    {
        // Stopping the listener makes the accept throw, and the filtered catch ends the loop
        // quietly.
        try
        {
            while (true)
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    // Only the request line is passed to the answer function. The headers are read
                    // up to the blank line and dropped, and any body is not read.
                    string line = reader.ReadLine();
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    var (status, body) = answer(line);
                    // The Date header carries the current UTC time in RFC 1123 form. Connection:
                    // close means each connection carries one request.
                    stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {status} X\r\nDate: {DateTime.UtcNow:r}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n{body}"));
                }
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is IOException || e is InvalidOperationException) { }
    }

    public void Dispose()
    {
        // Ends the accept loop, then puts back the proxy value captured at construction.
        listener.Stop();
        Environment.SetEnvironmentVariable("http_proxy", oldProxy);
    }
}
