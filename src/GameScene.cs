/*
 * Boots the game scene as a coroutine. It prepares UI and language data, blinds the screen, loads
 * tables, and readies player, platform and save services across several frames, then lifts the
 * blinds and calls GameManager.StartGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PublicUtil;

public class GameScene : MonoBehaviour
{
    public static GameScene ins { get; private set; }
    /// <summary>
    /// Set to true on the first Awake and never cleared here, so it stays true after this object is
    /// destroyed.
    /// </summary>
    public static bool passed = false;

    void Awake()
    {
        ins = this;
        passed = true;
    }

    void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    void Start()
    {
        StartCoroutine(InitRoutine());
    }

    IEnumerator InitRoutine()
    {
        PUtil.ManualAwake(PUiRoot.ins.tn);

        SuperManager.LoadDicLang();

        PBackKey.ins.Clear();
        PBackKey.ins.SetOnQuit(SuperManager.ins.OnTryApplicationQuit);
        PUiSuperBlind.ins.BringIn(this.gameObject);
        UiSceneBlind.ins.BringInNow();


        yield return null;



        // 게임데이타 로드
        yield return SuperManager.LoadDic();


        // 플레이어 인포 접근
        PlayerInfo.Ready();

        // 화면 꺼짐 방지
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        yield return null;

        // 게임서비스
        PIGAWorks.Ready();
        // 인앱
        PUnityInApp.Ready();
        // 사운드
        PSoundManager.Ready();
        // 광고
        PAdManager.Ready();

        // 로드가 완료되면 이후부터는 저장해도 됨.
        SaveManager.Ready();


        yield return null;

        UiSceneBlind.ins.DissMiss();
        PUiSuperBlind.ins.DissMiss(this.gameObject);


        // 게임 시작.
        GameManager.ins.StartGame();
    }
}
