// Shop, special shop, rewarded ads and coupons (jobs 34-36), driven through the scene as the host builds it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopTests : IDisposable
{
    static readonly string[] Tutorials = { "how_to", "weapon_upgrade", "trooper_buy", "bombing_buy", "spin_speed_upgrade",
        "desc_archievement", "pingpong", "shop", "meteor", "inbound", "star_using", "fever_show", "ultrafeverActive" };

    public void Dispose() { StandInStore.Paid = false; }

    /// <summary>A guest game past every tutorial (every menu button shows), reloaded, the first-run special shop seen.</summary>
    static void ShopGame()
    {
        Play.NewGuestGame();
        foreach (var t in Tutorials) GameFlag.ins.AddSavedFlag("tutorial_" + t);
        SaveManager.ins.Save();
        var first = GameManager.ins;
        SceneManager.LoadScene("Game");
        Assert.True(Play.Until(() => GameManager.ins != null && GameManager.ins != first && Controller.ins.active), "game restarted");
        Play.Wait(1);
    }

    /// <summary>The app closed (saving) and started again on the same data: Title, touch, scene Game.</summary>
    static void Reopen()
    {
        EngineHost.SendApplicationQuit();
        Play.Relaunch();
        Play.Title();
        Assert.True(Play.Until(() => Play.Find<UiTouchToFight>() != null), "touch to fight");
        Play.Wait(1);
        Play.Tap(540, 960);
        Assert.True(Play.Until(() => GameManager.ins != null && Controller.ins != null && Controller.ins.active), "game started");
        Play.Wait(1);
    }

    static void OpenShop()
    {
        Play.Find<UiMenuBtns>().btnShop.GetComponent<PBtnGroup>().BtnClick();
        Play.Wait(1);
        Assert.True(UiMenuShop.ins.gameObject.activeInHierarchy, "shop open");
    }

    static ScrollItemUpgrade Row(int index) =>
        UiMenuShop.ins.GetComponentsInChildren<ScrollItemUpgrade>().First(r => r.infoBase.index == index);

    /// <summary>The row's button, then the message it brings (null if none comes).</summary>
    static string Buy(int index)
    {
        Row(index).BtnNormalUpgrade();
        Play.Wait(1);
        return Message;
    }

    static string Message => UiMsg.ins.gameObject.activeInHierarchy ? UiMsg.ins.lbMsg.text : null;

    static string Answer(bool yes = true)
    {
        if (yes) Play.Press<UiMsg>("BtnYes"); else Play.Press<UiMsg>("BtnNo");
        Play.Wait(1);
        return Message;
    }

    [Fact]
    public void AdRowGivesItsRewardThenStaysLockedUntilItsCooldownEndsAcrossAReload()
    {
        ShopGame();
        OpenShop();
        Func<BigInt> reward = () => GmCalc.GoldUpByStar(Monster.ins.monsterGold * DicShop.Data(1).reward);
        BigInt gold = reward();
        Assert.Equal(Msg.SEE_AD, Row(1).lbOneLine.text);
        Assert.Equal(string.Format(Msg.AD_REWARD_GOLD, gold.ToGameDisplay()), Buy(1));
        Answer();
        Assert.True(PlayerInfo.Ins.Gold >= gold);
        Assert.Matches(@"^0?4:5\d$", Row(1).lbOneLine.text);
        Assert.Equal(Msg.AD_NOT_READY, Buy(1));
        Answer();

        Reopen();
        OpenShop();
        Assert.False(AdTimer.ins.IsReady(1));
        Assert.Equal(Msg.AD_NOT_READY, Buy(1));
        Answer();
        Assert.True(AdTimer.ins.IsReady(2), "the jewel ad has its own timer");
        int jewels = (int)PlayerInfo.Ins.Jewel;
        Assert.Equal(string.Format(Msg.AD_REWARD_JEWL, DicShop.Data(2).reward), Buy(2));
        Answer();
        Assert.Equal(jewels + DicShop.Data(2).reward, (int)PlayerInfo.Ins.Jewel);

        Assert.True(Play.Until(() => Row(1).lbOneLine.text == Msg.SEE_AD, 360), "cooldown ends");
        Assert.Equal(string.Format(Msg.AD_REWARD_GOLD, reward().ToGameDisplay()), Buy(1));
    }

    static void SetJewels(int n) { PlayerInfo.Ins.Jewel = n; }

    [Fact]
    public void SkillResetRowSpendsJewelsAndEndsEveryCooldown()
    {
        ShopGame();
        PlayerInfo.Ins.PlusGold(1000);
        Play.Find<UiMenuBtns>().btnFighter.GetComponent<PBtnGroup>().BtnClick();
        Play.Wait(1);
        UiMenuFighter.ins.GetComponentsInChildren<ScrollItemUpgrade>().First(r => r.infoBase.type == EItemType.SKill && r.infoBase.index == 1).BtnNormalUpgrade();
        Play.Wait(1);
        Play.Press<UiSkillItem>("BtnAction");
        Play.Wait(DicSkill.Data(1).duration + 1);
        Assert.True(SkillManager.ins.anySkillInCooldown, "the bombing cools down");

        OpenShop();
        SetJewels(4);
        Assert.Equal(string.Format(Msg.ASK_BUY_SKILL_RESET_COOLDOWN, 5), Buy(4));
        Assert.Equal(Msg.Error_LackJewel, Answer());
        Answer();
        SetJewels(7);
        Buy(4);
        Assert.Equal(Msg.COMPLETE_RESETCOOLDOWN, Answer());
        Assert.Equal(2, (int)PlayerInfo.Ins.Jewel);
        Assert.False(SkillManager.ins.anySkillInCooldown);
        Assert.True(SkillManager.ins.GetSkill(1).IsReady);
        Answer();
        SetJewels(7);
        Buy(4);
        Assert.Equal(Msg.SKILL_NOT_IN_COOLDOWN, Answer());
    }

    [Fact]
    public void AutoJewelRowSpendsJewelsAndStartsTheAutoSpin()
    {
        ShopGame();
        OpenShop();
        SetJewels(9);
        Buy(3);
        Assert.Equal(Msg.Error_LackJewel, Answer());
        Answer();
        Assert.False(Skill_AutoJewl.ins.IsActive);

        SetJewels(25);
        Assert.Equal(GameDesc.AskAutoSpecialUsing(), Buy(3));
        Assert.Null(Answer());
        Assert.Equal(15, (int)PlayerInfo.Ins.Jewel);
        Assert.True(Skill_AutoJewl.ins.IsActive && AutoSpin.ins.isPlaying);
        Play.Wait(2);
        Assert.True(Math.Abs(Ship.ins.spinObject.curSpinPerSec) > 0, "the spinner turns by itself");

        Buy(3);
        Assert.Equal(Msg.AUTO_ALREADY_ACTIVE, Answer());
        Answer();
        Assert.Equal(15, (int)PlayerInfo.Ins.Jewel);
        Play.Wait(GmCalc.Skill_AutoJewl_ActiveTime() + 1);
        Assert.False(Skill_AutoJewl.ins.IsActive || AutoSpin.ins.isPlaying);
    }

    [Fact]
    public void ExchangeRowTradesJewelsForGoldByTheMonstersGold()
    {
        ShopGame();
        OpenShop();
        SetJewels(15);
        BigInt before = PlayerInfo.Ins.Gold;
        BigInt gold = Monster.ins.monsterGold * DicShop.Data(8).reward;
        Assert.Equal(string.Format(Msg.EXCHANGE_ASK_X_X, 10, gold.ToGameDisplay()), Buy(8));
        Assert.Null(Answer(yes: false));
        Assert.Equal(15, (int)PlayerInfo.Ins.Jewel);
        Buy(8);
        Assert.Equal(string.Format(Msg.EXCHANGE_SUCCESS_X, gold.ToGameDisplay()), Answer());
        Assert.Equal(5, (int)PlayerInfo.Ins.Jewel);
        Assert.Equal(before + gold, PlayerInfo.Ins.Gold);
        Answer();
        Buy(8);
        Assert.Equal(Msg.Error_LackJewel, Answer());
    }

    [Fact]
    public void PingPongRowBuysThePaddleBreakAndSavesIt()
    {
        ShopGame();
        OpenShop();
        SetJewels(25);
        Buy(12);
        Answer();
        Assert.Equal(5, (int)PlayerInfo.Ins.Jewel);
        Assert.True(BreakPingPongStick.ins.isActive);
        Reopen();
        Assert.True(BreakPingPongStick.ins.isActive);
        Assert.Equal(5, (int)PlayerInfo.Ins.Jewel);
        OpenShop();
        Buy(12);
        Assert.Equal(Msg.Error_LackJewel, Answer());
    }

    [Fact]
    public void CashRowIsRefusedUnpaidAndGrantsOnlyWhenPaid()
    {
        ShopGame();
        OpenShop();
        SetJewels(3);
        Assert.Equal("PaymentDeclined", Buy(5));
        Answer();
        Assert.Equal(3, (int)PlayerInfo.Ins.Jewel);

        StandInStore.Paid = true;
        Assert.Equal(string.Format(Msg.BUY_SUCCESS_BUY_CASH, 180), Buy(5));
        Answer();
        Assert.Equal(183, (int)PlayerInfo.Ins.Jewel);
    }
}
