// Shop, special shop, rewarded ads and coupons, driven through the scene as the host builds it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : IDisposable
{
    /// <summary>
    /// Captured when the class is built. xUnit makes a new instance per test and disposes it after,
    /// so each test's change to GPG_PLAYER is undone.
    /// </summary>
    readonly string player = Environment.GetEnvironmentVariable("GPG_PLAYER");

    /// <summary>
    /// Runs after each test: purchases go back to being declined, and the player variable is
    /// restored.
    /// </summary>
    public void Dispose()
    {
        StandInStore.Paid = false;
        Environment.SetEnvironmentVariable("GPG_PLAYER", player);
    }

    static void OpenShop()
    {
        // Opens the shop through its menu button, then waits one second of game time for the panel
        // to show.
        Play.Find<UiMenuBtns>().btnShop.GetComponent<PBtnGroup>().BtnClick();
        Play.Wait(1);
        Assert.True(UiMenuShop.ins.gameObject.activeInHierarchy, "shop open");
    }

    /// <summary>
    /// First throws when no row with that table index is in the shop, which fails the test at once.
    /// </summary>
    static ScrollItemUpgrade Row(int index) =>
        UiMenuShop.ins.GetComponentsInChildren<ScrollItemUpgrade>().First(r => r.infoBase.index == index);

    /// <summary>The row's button, then the message it brings (null if none comes).</summary>
    static string Buy(int index)
    {
        Row(index).BtnNormalUpgrade();
        Play.Wait(1);
        return Message;
    }

    /// <summary>
    /// Null while the message box is hidden. Buy and Answer return this, so an absent message can
    /// be asserted with Assert.Null.
    /// </summary>
    static string Message => UiMsg.ins.gameObject.activeInHierarchy ? UiMsg.ins.lbMsg.text : null;

    /// <summary>
    /// Presses Yes or No, waits one second, and returns whatever message follows. A question, then
    /// its result, then dismissing that result reads as Buy, Answer, Answer.
    /// </summary>
    static string Answer(bool yes = true)
    {
        if (yes) Play.Press<UiMsg>("BtnYes"); else Play.Press<UiMsg>("BtnNo");
        Play.Wait(1);
        return Message;
    }

    [Fact]
    public void AdRowGivesItsRewardThenStaysLockedUntilItsCooldownEndsAcrossAReload()
    {
        Play.Veteran();
        OpenShop();
        // Kept as a function so the reward is computed again at the end, from the monster gold of
        // that moment.
        Func<BigInt> reward = () => GmCalc.GoldUpByStar(Monster.ins.monsterGold * DicShop.Data(1).reward);
        BigInt gold = reward();
        Assert.Equal(Msg.SEE_AD, Row(1).lbOneLine.text);
        Assert.Equal(string.Format(Msg.AD_REWARD_GOLD, gold.ToGameDisplay()), Buy(1));
        Answer();
        Assert.True(PlayerInfo.Ins.Gold >= gold);
        // After the claim the row shows a countdown from 5:00. About a second has passed, so it
        // reads 4:5x, with or without a leading zero.
        Assert.Matches(@"^0?4:5\d$", Row(1).lbOneLine.text);
        Assert.Equal(Msg.AD_NOT_READY, Buy(1));
        Answer();

        // Reopen saves on quit and launches again, so the cooldown must come back from the save
        // and not from memory.
        Play.Reopen();
        OpenShop();
        Assert.False(AdTimer.ins.IsReady(1));
        Assert.Equal(Msg.AD_NOT_READY, Buy(1));
        Answer();
        Assert.True(AdTimer.ins.IsReady(2), "the jewel ad has its own timer");
        int jewels = (int)PlayerInfo.Ins.Jewel;
        Assert.Equal(string.Format(Msg.AD_REWARD_JEWL, DicShop.Data(2).reward), Buy(2));
        Answer();
        Assert.Equal(jewels + DicShop.Data(2).reward, (int)PlayerInfo.Ins.Jewel);

        // 240 s plus the earlier waits is still under the 300 s cooldown. Until then allows up to
        // 120 s more for the row to return to the ad prompt.
        Play.Wait(240);
        Assert.False(AdTimer.ins.IsReady(1), "still within its 300 s");
        Assert.True(Play.Until(() => Row(1).lbOneLine.text == Msg.SEE_AD, 120), "cooldown ends");
        Assert.Equal(string.Format(Msg.AD_REWARD_GOLD, reward().ToGameDisplay()), Buy(1));
    }

    static void SetJewels(int n) { PlayerInfo.Ins.Jewel = n; }

    [Fact]
    public void SkillResetRowSpendsJewelsAndEndsEveryCooldown()
    {
        Play.Veteran();
        PlayerInfo.Ins.PlusGold(1000);
        Play.Find<UiMenuBtns>().btnFighter.GetComponent<PBtnGroup>().BtnClick();
        Play.Wait(1);
        UiMenuFighter.ins.GetComponentsInChildren<ScrollItemUpgrade>().First(r => r.infoBase.type == EItemType.SKill && r.infoBase.index == 1).BtnNormalUpgrade();
        Play.Wait(1);
        Play.Press<UiSkillItem>("BtnAction");
        // Waits out the skill's active duration plus a second, so the skill is left cooling down.
        Play.Wait(DicSkill.Data(1).duration + 1);
        Assert.True(SkillManager.ins.anySkillInCooldown, "the bombing cools down");

        OpenShop();
        // Four jewels is one short of the price of 5 named in the question. With 7 jewels the
        // reset leaves 7 − 5 = 2.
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
        // A second reset when nothing is cooling down is refused with its own message.
        SetJewels(7);
        Buy(4);
        Assert.Equal(Msg.SKILL_NOT_IN_COOLDOWN, Answer());
    }

    [Fact]
    public void AutoJewelRowSpendsJewelsAndStartsTheAutoSpin()
    {
        Play.Veteran();
        OpenShop();
        // Nine jewels is short of the price. With 25 jewels the purchase leaves 25 − 10 = 15.
        SetJewels(9);
        Buy(3);
        Assert.Equal(Msg.Error_LackJewel, Answer());
        Answer();
        Assert.False(Skill_AutoJewl.ins.IsActive);

        SetJewels(25);
        Assert.Equal(GameDesc.AskAutoSpecialUsing(), Buy(3));
        // Yes brings no further message; the auto spin simply starts.
        Assert.Null(Answer());
        Assert.Equal(15, (int)PlayerInfo.Ins.Jewel);
        Assert.True(Skill_AutoJewl.ins.IsActive && AutoSpin.ins.isPlaying);
        Play.Wait(2);
        Assert.True(Math.Abs(Ship.ins.spinObject.curSpinPerSec) > 0, "the spinner turns by itself");

        // Buying while already active is refused, and the jewel count stays 15.
        Buy(3);
        Assert.Equal(Msg.AUTO_ALREADY_ACTIVE, Answer());
        Answer();
        Assert.Equal(15, (int)PlayerInfo.Ins.Jewel);
        // Waits the active time plus one second, after which both flags must be off.
        Play.Wait(GmCalc.Skill_AutoJewl_ActiveTime() + 1);
        Assert.False(Skill_AutoJewl.ins.IsActive || AutoSpin.ins.isPlaying);
    }

    [Fact]
    public void ExchangeRowTradesJewelsForGoldByTheMonstersGold()
    {
        Play.Veteran();
        OpenShop();
        SetJewels(15);
        BigInt before = PlayerInfo.Ins.Gold;
        // The gold offered is monster gold times the row's reward. Ten jewels pay for it: 15
        // leaves 5, and 5 is then too few.
        BigInt gold = Monster.ins.monsterGold * DicShop.Data(8).reward;
        Assert.Equal(string.Format(Msg.EXCHANGE_ASK_X_X, 10, gold.ToGameDisplay()), Buy(8));
        // No closes the question with no message and spends nothing.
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
        Play.Veteran();
        OpenShop();
        SetJewels(25);
        // Leaves 25 − 20 = 5 jewels. After Reopen the flag and the count must both come back from
        // the save, and 5 is too few to buy again.
        Buy(12);
        Answer();
        Assert.Equal(5, (int)PlayerInfo.Ins.Jewel);
        Assert.True(BreakPingPongStick.ins.isActive);
        Play.Reopen();
        Assert.True(BreakPingPongStick.ins.isActive);
        Assert.Equal(5, (int)PlayerInfo.Ins.Jewel);
        OpenShop();
        Buy(12);
        Assert.Equal(Msg.Error_LackJewel, Answer());
    }

    [Fact]
    public void CashRowIsRefusedUnpaidAndGrantsOnlyWhenPaid()
    {
        Play.Veteran();
        OpenShop();
        SetJewels(3);
        Assert.Equal("PaymentDeclined", Buy(5));
        Answer();
        Assert.Equal(3, (int)PlayerInfo.Ins.Jewel);

        StandInStore.Paid = true;
        // A paid purchase adds 180 jewels: 3 + 180 = 183.
        Assert.Equal(string.Format(Msg.BUY_SUCCESS_BUY_CASH, 180), Buy(5));
        Answer();
        Assert.Equal(183, (int)PlayerInfo.Ins.Jewel);
    }

    static bool SpecialShopOpen => UiSpecialShop.ins.gameObject.activeInHierarchy;

    /// <summary>The special-shop item's button, the Yes of its question, then the message the store's answer brings.</summary>
    static string BuySpecial(int index)
    {
        UiSpecialShop.ins.items.First(i => i.index == index).BtnClick();
        Play.Wait(1);
        // The purchase question must name the item by its localized name.
        Assert.Contains(DicLng.Data(DicSpecialShop.Data(index).nameCode), Message);
        return Answer();
    }

    [Fact]
    public void SpecialShopOpensOnTheFirstRunAndFromItsButtonAndIsRefusedUnpaid()
    {
        // keepShop leaves the special shop open that the first run opens by itself.
        Play.NewGuestGame(keepShop: true);
        Assert.True(Play.Until(() => SpecialShopOpen, 5), "opens by itself");
        // One shop item for each row of the special-shop table.
        Assert.Equal(DicSpecialShop.dicData.Count, UiSpecialShop.ins.items.Count);
        Play.Press<UiSpecialShop>("BtnCancel");
        Play.Wait(2);
        Assert.False(SpecialShopOpen);

        Play.Reopen();
        Assert.False(SpecialShopOpen, "only on the first run");
        Play.Press<UiSimpleBtn>("BtnOpenTresureBox");
        Play.Wait(1);
        Assert.True(SpecialShopOpen);
        Assert.Equal("PaymentDeclined", BuySpecial(1));
        Answer();
        // The decline grants nothing, and isBuying is cleared, so another purchase can start.
        Assert.Equal(0, (int)PlayerInfo.Ins.Star);
        Assert.False(PUnityInApp.ins.isBuying);
    }

    [Fact]
    public void SpecialShopGoodsAreGrantedAndSavedWhenPaid()
    {
        Play.NewGuestGame(keepShop: true);
        Assert.True(Play.Until(() => SpecialShopOpen, 5), "opens by itself");
        StandInStore.Paid = true;
        string Bought(int index) => string.Format(Msg.SUCCESS_BUY_X, DicLng.Data(DicSpecialShop.Data(index).nameCode));
        Assert.Equal(Bought(1), BuySpecial(1));
        Answer();
        // Item 4 brings no message after its purchase.
        Assert.Null(BuySpecial(4));
        Assert.Equal(Bought(6), BuySpecial(6));
        Answer();
        Assert.Equal(Bought(8), BuySpecial(8));
        Answer();
        Assert.Equal("x1", UiSpecialShop.ins.mLbTimeMahcineCount.text);
        StandInStore.Paid = false;

        Play.Reopen();
        // After Reopen every grant must come back from the save: 100 stars, the 70 auto spin with
        // more than 23 hours left, the paddle break, and one time machine.
        Assert.Equal(100, (int)PlayerInfo.Ins.Star);
        Assert.True(AutoSpin70.ins.active && AutoSpin70.ins.endTime > PRealDate.Time.AddHours(23));
        Assert.True(BreakPingPongStick.ins.isActive);
        Assert.Equal(1, (int)PlayerInfo.Ins.timeMacine);
    }

    /// <summary>A new game signed in to Play Games as a player of its own (the coupon server keeps who used what across runs).</summary>
    static void NewPlayGamesGame()
    {
        // A new player id for each run, so the coupon server has no record of this player using
        // any coupon.
        Environment.SetEnvironmentVariable("GPG_PLAYER", "shoptest-" + Guid.NewGuid().ToString("N"));
        Play.Fresh();
        Play.Title();
        Assert.True(Play.Until(() => Play.Find<UiSelectLoginMode>() != null), "login choice");
        Play.Press<UiSelectLoginMode>("BtnSelected_GooglePlay");
        Play.TouchToFight();
        // The platform player id is "local_" followed by the variable's value.
        Assert.Equal("local_" + Environment.GetEnvironmentVariable("GPG_PLAYER"), GmSocial.PlayerId);
    }

    static string SendCoupon(string code)
    {
        // Writes the code straight into the input, then presses send as its button would.
        Play.Find<UiHungyAppCoupon>().m_uiInput.value = code;
        Play.Press<UiHungyAppCoupon>("BtnSendCoupon");
        Play.Wait(1);
        // Read before Answer dismisses the box, which would turn Message to null.
        string msg = Message;
        Answer();
        return msg;
    }

    [Fact]
    public void CouponGrantsItsItemsOnceAndEachRefusalShowsItsOwnMessage()
    {
        NewPlayGamesGame();
        Play.Press<UiSimpleBtn>("BtnOpenOptionUI");
        Play.Wait(1);
        // An empty code is refused before any lookup.
        Assert.Equal(Msg.NEED_COUPON, SendCoupon(""));

        BigInt gold = PlayerInfo.Ins.Gold;
        string nl = Environment.NewLine;
        // Each granted item gets its own line, joined by Environment.NewLine in this order: star,
        // gem, piece, gold, then the gain line.
        Assert.Equal(string.Format(Msg.STAR_X, 10) + nl + string.Format(Msg.GEM_X, 50) + nl + string.Format(Msg.PIECE_X, 5) + nl +
            string.Format(Msg.GOLD_X, 1000) + nl + Msg.GAIN, SendCoupon("WELCOME"));
        Assert.Equal(10, (int)PlayerInfo.Ins.Star);
        Assert.Equal(50, (int)PlayerInfo.Ins.Jewel);
        Assert.Equal(new BigInt(5), PlayerInfo.Ins.piece);
        Assert.Equal(gold + 1000, PlayerInfo.Ins.Gold);

        // A coupon can't be reused. EVENTB is refused after EVENTA as the same coupon, so stars
        // total 10 + 30 = 40 and jewels stay 50.
        Assert.Equal(Msg.ALREADY_USED_COUPON, SendCoupon("WELCOME"));
        Assert.Equal(Msg.NO_COUPON, SendCoupon("NOSUCH"));
        Assert.Equal(Msg.NOT_PERIOD_OF_USE, SendCoupon("EXPIRED"));
        Assert.Equal(Msg.NOT_PERIOD_OF_USE, SendCoupon("NOTYET"));
        Assert.Equal(Msg.DISABLED_COUPON, SendCoupon("DISABLED"));
        Assert.Equal(string.Format(Msg.STAR_X, 30) + nl + Msg.GAIN, SendCoupon("EVENTA"));
        Assert.Equal(Msg.ALREADY_USED_SAME_COUPON, SendCoupon("EVENTB"));
        Assert.Equal(40, (int)PlayerInfo.Ins.Star);
        Assert.Equal(50, (int)PlayerInfo.Ins.Jewel);
    }
}
