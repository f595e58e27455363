// Jobs that spend gold, jewels, pieces and stars: bottom menus, spinner upgrades, fighter skills, troopers, ship and
// spinner, star menu and gacha; driven through scene Game as the host builds it, with the rules and refusals they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts from Play.Veteran() and drives the game through its own buttons or GameCore
/// calls, then checks labels, live objects and the PlayerPrefs save. The static helpers below
/// bundle each UI action with EngineHost.Step(), so a test can read the result on the next line.
/// </summary>
public class UpgradeTests
{
    /// <summary>Presses a bottom menu button by its menu name, as its NGUI button does.</summary>
    static void OpenMenu(string name)
    {
        // GetComponentsInChildren without includeInactive returns only active components, so the
        // named button must be active. First throws if no button matches, which fails the test.
        var btn = UiMenuBtns.ins.GetComponentsInChildren<PBtnGroup>().First(b => b.btnName == name);
        // After the click, one engine step runs before any caller reads menu state. Pressing the
        // button of a menu that is already open closes it again;
        // BottomMenusOpenAndCountModeCyclesCosts and BuyAllSkills rely on that.
        btn.BtnClick();
        EngineHost.Step();
    }

    /// <summary>The active row of the open menu showing the given info type (and index).</summary>
    static ScrollItemUpgrade Row(EItemType type, int index = -1) =>
        UiMenu.ins.GetComponentsInChildren<ScrollItemUpgrade>().First(r => r.infoBase.type == type && (index < 0 || r.infoBase.index == index));

    /// <summary>
    /// Fires the row's normal upgrade or buy button and steps once, so the paid gold, the new level
    /// and the refreshed labels can be asserted right away.
    /// </summary>
    static void Press(ScrollItemUpgrade row) { row.BtnNormalUpgrade(); EngineHost.Step(); }

    /// <summary>Saves now and reads the guest save back from PlayerPrefs.</summary>
    static PSaveKit Saved()
    {
        // Saving first makes the kit read what is in memory now, not an older save.
        SaveManager.ins.Save();
        var kit = new PSaveKit();
        // A failed load fails the test here, rather than letting GetInt or GetObject quietly
        // return their defaults.
        Assert.True(kit.LoadFromPlayerPrefs(LoginHelper.SAVE_KEY));
        return kit;
    }

    /// <summary>The result a GameCore call hands its callback.</summary>
    static ResultBox Result(Action<Action<ResultBox>> call)
    {
        // ResultBox is a struct, so a nullable tells "never called" apart from a default result.
        ResultBox? got = null;
        call(r => got = r);
        // The callback must run inside call itself; a callback that is deferred past the return
        // leaves got empty and fails with "no result".
        Assert.True(got.HasValue, "no result");
        return got.Value;
    }

    [Fact]
    public void BottomMenusOpenAndCountModeCyclesCosts()
    {
        Play.Veteran();
        OpenMenu("MenuFighter");
        Assert.True(UiMenuFighter.ins.gameObject.activeInHierarchy);
        var atk = Row(EItemType.WeaponAtk);
        // The count mode starts at x1.
        Assert.Equal("Buy x1", UiMenu.ins.lbUpgradeCount.text);
        // The x1 price is kept so that the full cycle can be shown to come back to it.
        string one = atk.lbNormalGold.text;
        Play.Press<UiMenu>("BtnToggleUpgradeCountMode");
        Assert.Equal("Buy x10", UiMenu.ins.lbUpgradeCount.text);
        // In x10 mode the label prices the count that UpgradeAbleCount_SpinAtk allows, not a flat
        // ten, so a cap near the weapon's last level is priced correctly.
        Assert.Equal($"gold {GameCore.ins.Cost_SpinAtk(GameCore.ins.UpgradeAbleCount_SpinAtk(10)).ToGameDisplay()}", atk.lbNormalGold.text);
        Assert.NotEqual(one, atk.lbNormalGold.text);
        // The mode cycles x1 to x10 to x100 and back to x1, so the third press restores the first
        // label.
        Play.Press<UiMenu>("BtnToggleUpgradeCountMode");
        Assert.Equal("Buy x100", UiMenu.ins.lbUpgradeCount.text);
        Play.Press<UiMenu>("BtnToggleUpgradeCountMode");
        Assert.Equal(one, atk.lbNormalGold.text);

        // Opening any other bottom menu hides the fighter menu, so only one menu shows at a time.
        foreach (var (name, menu) in new (string, Func<MonoBehaviour>)[] { ("MenuUnit", () => UiMenuTrooper.ins), ("MenuStar", () => UiMenuStar.ins),
            ("MenuShop", () => UiMenuShop.ins), ("MenuShipUpgrade", () => UiMenuShipUpgrade.ins) })
        {
            OpenMenu(name);
            Assert.True(menu().gameObject.activeInHierarchy, name);
            Assert.False(UiMenuFighter.ins.gameObject.activeInHierarchy, name);
        }
        // The loop left the ship menu open, so pressing it again closes the whole UiMenu.
        OpenMenu("MenuShipUpgrade");
        Assert.False(UiMenu.ins.gameObject.activeInHierarchy);
    }

    [Fact]
    public void SpinnerAttackAndSpeedUpgradesPayGold()
    {
        Play.Veteran();
        OpenMenu("MenuFighter");
        var atk = Row(EItemType.WeaponAtk);
        // The damage and the x1 cost are read before any purchase, so the checks below compare
        // against the untouched state.
        BigInt dmg = Ship.ins.Dmg;
        BigInt cost = GameCore.ins.Cost_SpinAtk(1);
        Press(atk);
        Assert.Equal(dmg, Ship.ins.Dmg);                   // too poor: nothing changes
        // goBlind is the row's "can't afford" cover, and it stays up after a refused press.
        Assert.True(atk.goBlind.activeSelf);

        GameCore.ins.PlusGold(100000);
        BigInt gold = PlayerInfo.Ins.Gold;
        Press(atk);
        // Exactly one level's price is taken: the gold after equals the gold before minus
        // Cost_SpinAtk(1).
        Assert.Equal(gold - cost, PlayerInfo.Ins.Gold);
        Assert.True(Ship.ins.Dmg > dmg);
        Assert.Equal(1, Ship.ins.spinAtkIncrease);
        Assert.Contains("LV.1/", atk.lbName.text);
        while (Ship.ins.spinAtkIncrease < DicSpinAtk.Data(1).maxLevel) Press(atk);
        dmg = Ship.ins.Dmg;
        // At maxLevel the next press moves spinAtkIndex from 1 to 2, and spinAtkIncrease starts
        // again at 0. Damage still rises, so the next weapon starts above the last one.
        Press(atk);                                        // past the last level: the next weapon, from level 0
        Assert.Equal(2, Ship.ins.spinAtkIndex);
        Assert.True(Ship.ins.Dmg > dmg);

        var spd = Row(EItemType.WeaponSpeed);
        float rate = Ship.ins.spinObject.spinPerMin;
        int index = PlayerInfo.Ins.spinSpeedIndex;
        gold = PlayerInfo.Ins.Gold;
        BigInt spdCost = GameCore.ins.Cost_SpinSpeed(1);
        // A speed upgrade raises spinSpeedIndex by one, charges Cost_SpinSpeed(1) and speeds up
        // the live spinner.
        Press(spd);
        Assert.Equal(gold - spdCost, PlayerInfo.Ins.Gold);
        Assert.Equal(index + 1, PlayerInfo.Ins.spinSpeedIndex);
        Assert.True(Ship.ins.spinObject.spinPerMin > rate);
        // The description wraps the new speed in an NGUI colour tag; the label in bulk mode
        // carries no tag.
        Assert.Equal($"[E0E84DFF]{DicSpinSpeed.Data(index + 1).spinSpeed}[-] / min", spd.lbDesc.text);

        // Both indexes must reach the save: speed one above the start, and attack at weapon 2.
        var kit = Saved();
        Assert.Equal(index + 1, kit.GetInt(DataKey.SpinSpeedIndex, 0));
        Assert.Equal(2, kit.GetInt(DataKey.SpinAtkIndex, 0));
    }

    /// <summary>
    /// FirstOrDefault returns null when the skill has no button yet, which lets tests assert that
    /// an unbought skill is absent.
    /// </summary>
    static UiSkillItem SkillButton(int index) =>
        UiSkill.Ins.GetComponentsInChildren<UiSkillItem>().FirstOrDefault(i => i.mIndex == index);

    /// <summary>Buys the four fighter skills through their rows in the fighter menu, then closes it.</summary>
    static void BuyAllSkills()
    {
        // One million gold covers the purchases. Skill rows are indexed 1 to 4, and the second
        // OpenMenu closes the fighter menu again.
        GameCore.ins.PlusGold(1000000);
        OpenMenu("MenuFighter");
        for (int i = 1; i <= 4; i++) Press(Row(EItemType.SKill, i));
        OpenMenu("MenuFighter");
    }

    [Fact]
    public void FighterSkillIsBoughtThenUpgradedAndGetsItsButton()
    {
        Play.Veteran();
        OpenMenu("MenuFighter");
        var bomb = Row(EItemType.SKill, 1);
        // An unowned skill's button reads "Buy" until its first purchase.
        Assert.Equal("Buy", bomb.lbNormalUpgrade.text);
        Press(bomb);                                        // too poor
        Assert.False(GmCheck.HasSkill(1));
        Assert.Null(SkillButton(1));

        GameCore.ins.PlusGold(100000);
        BigInt gold = PlayerInfo.Ins.Gold;
        Press(bomb);
        // The first purchase is priced by Skill_BuyCost and gives level 1, along with the skill's
        // bottom button.
        Assert.Equal(gold - GameCost.Skill_BuyCost(1), PlayerInfo.Ins.Gold);
        Assert.Equal(1, GameLevel.SkillLevel(1));
        Assert.NotNull(SkillButton(1));
        Assert.Contains("Lv.1", bomb.lbName.text);

        gold = PlayerInfo.Ins.Gold;
        // The next press is an upgrade priced by Skill_Upgrade for level 2, not a second buy.
        BigInt up = GameCost.Skill_Upgrade((InfoSkill)bomb.infoBase, 2);
        Press(bomb);
        Assert.Equal(2, GameLevel.SkillLevel(1));
        Assert.Equal(gold - up, PlayerInfo.Ins.Gold);
        Assert.Equal(2, SkillManager.ins.GetSkill(1).Level);
        // The level reaches GameLevel, the live SkillManager skill and the saved dictionary keyed
        // by skill index.
        Assert.Equal(2, Saved().GetObject<Dictionary<int, int>>(DataKey.SkillLevel, null)[1]);
    }

    [Fact]
    public void EachSkillActsThenCoolsDown()
    {
        Play.Veteran();
        BuyAllSkills();
        // Bomb: the clip's DropBombReal events hit the monster.
        int stage = Monster.ins.lastestIndex; float hp = Monster.ins.hpPersent;
        // The snapshot taken before the press lets the bomb count as a hit either by lowering hp
        // or by moving to the next stage.
        SkillButton(1).BtnAction();
        Assert.True(Skill_Bomb.ins.IsActive);
        Assert.True(Bombing.ins.gameObject.activeSelf);
        Play.Wait(2.5f);
        Assert.True(Monster.ins.lastestIndex > stage || Monster.ins.hpPersent < hp, "bomb hit");
        // Play.Until polls up to the given number of seconds and returns whether the condition
        // came true.
        Assert.True(Play.Until(() => SkillManager.ins.GetSkill(1).IsCooldown, 10));
        Assert.True(SkillButton(1).lbTimer.gameObject.activeSelf);

        // Homing: crit chance while active.
        SkillButton(2).BtnAction();
        // While homing is active it sets a crit chance above zero; both are cleared when it goes
        // into cooldown.
        Assert.True(Homming.ins.isActive);
        Assert.True(Homming.ins.skillChance > 0);
        Assert.True(Play.Until(() => SkillManager.ins.GetSkill(2).IsCooldown, 20));
        Assert.False(Homming.ins.isActive);

        // Copy ships fly in and fire.
        stage = Monster.ins.lastestIndex; hp = Monster.ins.hpPersent;
        SkillButton(3).BtnAction();
        Assert.True(HeroCopyCat.ins.gameObject.activeSelf);
        Assert.True(Play.Until(() => Monster.ins.lastestIndex > stage || Monster.ins.hpPersent < hp, 8), "copy ships hit");
        // The test waits for both cooldown and isReady, so the direct StartAttack below starts
        // from a ready copy-cat.
        Assert.True(Play.Until(() => SkillManager.ins.GetSkill(3).IsCooldown && HeroCopyCat.ins.isReady, 30));
        // Stopped while still flying in, they leave without firing.
        HeroCopyCat.ins.StartAttack(Ship.ins.Dmg, 0.1f);
        Play.Wait(0.5f);
        // Stopped half a second in, the copies are still flying in, so they should not fire.
        HeroCopyCat.ins.StopAttack();
        // The snapshot is taken after the stop, so any later change would come from the stopped
        // copies.
        stage = Monster.ins.lastestIndex; hp = Monster.ins.hpPersent;
        Assert.True(Play.Until(() => HeroCopyCat.ins.isReady, 5));
        Play.Wait(2);
        // Two quiet seconds after the copies report ready show that they fired nothing on the way
        // out.
        Assert.True(Monster.ins.lastestIndex == stage && Monster.ins.hpPersent == hp, "no copy ship hit");

        // Auto spin keeps the spinner going.
        SkillButton(4).BtnAction();
        Assert.True(AutoSpin.ins.isPlaying);
        Play.Wait(2);
        // The spin speed's sign is ignored; only a non-zero speed two seconds in counts as kept
        // going.
        Assert.True(Math.Abs(Ship.ins.spinObject.curSpinPerSec) > 0);
        Assert.True(Play.Until(() => SkillManager.ins.GetSkill(4).IsCooldown, 60));
        Assert.False(AutoSpin.ins.isPlaying);
    }

    [Fact]
    public void CoolingSkillIsResetByAnAd()
    {
        Play.Veteran();
        BuyAllSkills();
        SkillButton(2).BtnAction();
        Assert.True(Play.Until(() => SkillManager.ins.GetSkill(2).IsCooldown, 20));

        // Tapping the cooling skill offers the reset for a rewarded ad.
        SkillButton(2).BtnAction();
        EngineHost.Step();
        // The expected text is built like the game's: the skill's name code is looked up in DicLng
        // and put into RESETCOOLDOWN_SKILL_X.
        Assert.Equal(string.Format(Msg.RESETCOOLDOWN_SKILL_X, DicLng.Data(DicSkill.Data(2).nameCode)), UiMsg.ins.lbMsg.text);
        Play.Press<UiMsg>("BtnYes");
        // After Yes, the skill comes back to Ready within three seconds, and a completion message
        // follows that needs its own Yes.
        Assert.True(Play.Until(() => SkillManager.ins.GetSkill(2).State == ESkillState.Ready, 3));
        Assert.True(Play.Until(() => UiMsg.ins.gameObject.activeSelf && UiMsg.ins.lbMsg.text == Msg.COMPLETE_RESETCOOLDOWN, 3));
        Play.Press<UiMsg>("BtnYes");
    }

    [Fact]
    public void TroopersAreBoughtAppearFireAndUnlockPassives()
    {
        Play.Veteran();
        OpenMenu("MenuUnit");
        var first = Row(EItemType.Trooper, 1);
        // Before any trooper is owned, the menu offers only trooper 1; trooper 2's row appears
        // after the purchase.
        Assert.Single(UiMenu.ins.GetComponentsInChildren<ScrollItemUpgrade>().Where(r => r.infoBase.type == EItemType.Trooper));
        Press(first);                                       // too poor
        Assert.False(GmCheck.HasTrooper(1));

        GameCore.ins.PlusGold(100000);
        BigInt gold = PlayerInfo.Ins.Gold;
        Press(first);
        Assert.Equal(gold - GameCost.Cost_Trooper_Buy(1), PlayerInfo.Ins.Gold);
        Assert.Equal(1, PlayerInfo.Ins.GetTrooperLevel(1));
        var trooper = TrooperManager.ins.GetComponentsInChildren<Trooper>().Single();
        // The trooper's parent is named by its index, which shows it was placed at spawn point
        // "1".
        Assert.Equal("1", trooper.transform.parent.name);   // at its spawn point
        Assert.NotNull(Row(EItemType.Trooper, 2));          // the next trooper is offered

        BreakPingPongStick.ins.Active(1);                   // a ping-pong monster would parry the shots
        int stage = Monster.ins.lastestIndex; float hp = Monster.ins.hpPersent;
        // Up to six seconds are given for the trooper's shots to lower hp or clear the stage.
        Assert.True(Play.Until(() => Monster.ins.lastestIndex > stage || Monster.ins.hpPersent < hp, 6), "trooper fires");

        // x10 reaches level 11: the level-10 skill (fighter attack +10 %) unlocks.
        BigInt dmg = Ship.ins.Dmg;
        // One toggle sets x10, so a single press lifts level 1 to 11 and crosses level 10.
        Play.Press<UiMenu>("BtnToggleUpgradeCountMode");
        Press(first);
        Assert.Equal(11, PlayerInfo.Ins.GetTrooperLevel(1));
        // The level-10 passive sets fighterAtkPersent to 10 and raises ship damage; the save holds
        // level 11 for trooper 1.
        Assert.Equal(10f, TrooperPassive.ins.fighterAtkPersent);
        Assert.True(Ship.ins.Dmg > dmg);
        Assert.Equal(11, Saved().GetObject<Dictionary<int, int>>(DataKey.Trooper, null)[1]);

        // The skill icon opens the trooper's skill list.
        first.BtnHitSkillIcon();
        // The one-second waits cover the opening and closing of the skill panel.
        Play.Wait(1);
        Assert.True(UiTrooperSkillDesc.ins.gameObject.activeSelf);
        var items = UiTrooperSkillDesc.ins.items;
        // At level 11 the first entry (level 10) is open and the second (level 25) still shows its
        // lock.
        Assert.False(items[0].lockInfo.activeSelf);        // level 10: open
        Assert.True(items[1].lockInfo.activeSelf);         // level 25: locked
        Assert.Equal("LV.25", items[1].lbLv.text);
        Play.Press<UiTrooperSkillDesc>("BtnCancel");
        Play.Wait(1);
        Assert.False(UiTrooperSkillDesc.ins.gameObject.activeSelf);
    }

    [Fact]
    public void ShipAndSpinnerAreBoughtWithPiecesAndEquipped()
    {
        Play.Veteran();
        OpenMenu("MenuShipUpgrade");
        // Item looks only in the tab now shown, so the same index means a ship or a spinner
        // depending on the tab.
        UiItemUpgrade Item(int index) => UiMenuShipUpgrade.ins.GetComponentsInChildren<UiItemUpgrade>().First(i => i.index == index);
        var ship2 = Item(2);
        Assert.Equal(Category.Ship, ship2.category);
        // With neither gold nor pieces, the refusal names gold, so gold is checked before pieces.
        // The ship stays at 1.
        ship2.HitItem(); EngineHost.Step();                 // no pieces, no gold
        Assert.Equal(1, PlayerInfo.Ins.shipIndex);
        Assert.Equal(Msg.Error_LackGold, UiMsg.ins.lbMsg.text);
        Play.Press<UiMsg>("BtnYes");

        // 5000 gold passes the gold check, so the refusal now names pieces.
        GameCore.ins.PlusGold(5000);
        ship2.HitItem(); EngineHost.Step();
        Assert.Equal(Msg.Error_LackPiece, UiMsg.ins.lbMsg.text);
        Play.Press<UiMsg>("BtnYes");

        GameCore.ins.PlusPiece(30);
        var body = Ship.ins.transform.Find("Body");
        BigInt dmg = Ship.ins.Dmg;
        // Buying ship 2 takes 10 pieces (30 to 20) and 1000 gold (5000 to 4000), equips it and
        // swaps the Body object.
        ship2.HitItem(); EngineHost.Step();
        Assert.Equal(2, PlayerInfo.Ins.shipIndex);
        Assert.Contains(2, PlayerInfo.Ins.hasShipIndex);
        Assert.Equal("20", PUtil.ToMoney(PlayerInfo.Ins.piece));
        // Gold is read through its string as a double, since BigInt is compared here only as a
        // number.
        Assert.Equal(4000, (int)(double.Parse(PlayerInfo.Ins.Gold.ToString())));
        Assert.NotSame(body, Ship.ins.transform.Find("Body"));
        Assert.True(Ship.ins.Dmg > dmg);
        Assert.True(ship2.selected.activeSelf);

        // The spinner tab, then a spinner bought and equipped; the owned ship 1 is equipped again for nothing.
        UiMenuShipUpgrade.ins.GetComponentsInChildren<UiGroupItemUpgrade>().First(t => t.category == Category.Spinner).BtnHit();
        EngineHost.Step();
        var spinner2 = Item(2);
        Assert.Equal(Category.Spinner, spinner2.category);
        GameCore.ins.PlusGold(2000);
        var blade = Ship.ins.spinObject.Body;
        // Spinner 2 takes another 10 pieces (20 to 10) and replaces the blade body. Its gold price
        // is not asserted.
        spinner2.HitItem(); EngineHost.Step();
        Assert.Equal(2, PlayerInfo.Ins.spinnerIndex);
        Assert.NotSame(blade, Ship.ins.spinObject.Body);
        Assert.Equal("10", PUtil.ToMoney(PlayerInfo.Ins.piece));
        Assert.Equal("2", Saved().GetInt(DataKey.SHIP_UPGRADE_SPINNER_INDEX, 0).ToString());

        UiMenuShipUpgrade.ins.GetComponentsInChildren<UiGroupItemUpgrade>().First(t => t.category == Category.Ship).BtnHit();
        EngineHost.Step();
        // Ship 1 is already owned, so equipping it again leaves the pieces at 10 and keeps ship 2
        // in the owned list.
        Item(1).HitItem(); EngineHost.Step();
        Assert.Equal(1, PlayerInfo.Ins.shipIndex);
        Assert.Equal("10", PUtil.ToMoney(PlayerInfo.Ins.piece));
        var kit = Saved();
        Assert.Equal(1, kit.GetInt(DataKey.SHIP_UPGRADE_SHIP_INDEX, 0));
        Assert.Contains(2, kit.GetObject<List<int>>(DataKey.SHIP_UPGRADE_HAS_SHIP_INDEX, null));
    }

    [Fact]
    public void StarSkillsSpendStarsAndAttackUpReachesShipDamage()
    {
        Play.Veteran();
        OpenMenu("MenuStar");
        var atk = Row(EItemType.Star, 1);
        // With no stars the press is refused: no skill, and the blind cover stays up.
        Press(atk);                                         // no stars
        Assert.False(StarManager.ins.HasSkill(1));
        Assert.True(atk.goBlind.activeSelf);

        GameCore.ins.PlusStar(10);
        BigInt dmg = Ship.ins.Dmg;
        // Buying star skill 1 costs 2 stars (10 to 8) and sets fighterAtkUp to 10.
        Press(atk);
        Assert.Equal(8, (int)PlayerInfo.Ins.Star);
        Assert.Equal(1, StarManager.ins.Level(1));
        Assert.Equal(10, StarManager.ins.fighterAtkUp);
        Assert.True(Ship.ins.Dmg > dmg);
        Assert.Contains("Lv.1", atk.lbName.text);

        // The upgrade costs 3 (8 to 5) and raises the bonus to 15; ship damage then matches
        // GmCalc.CalDamage_ShipAtk.
        Press(atk);                                         // upgrade: 2 + 1 x level 1
        Assert.Equal(5, (int)PlayerInfo.Ins.Star);
        Assert.Equal(2, StarManager.ins.Level(1));
        Assert.Equal(15, StarManager.ins.fighterAtkUp);
        Assert.Equal(GmCalc.CalDamage_ShipAtk(), Ship.ins.Dmg);

        // Star skill 2 costs 2 more (5 to 3) and adds 10 to the bombing bonus.
        Press(Row(EItemType.Star, 2));                      // bombing bonus
        Assert.Equal(10, StarManager.ins.bombingAtkUp);
        // Bomb damage is ship damage times the bomb factor, then times 110 over 100. BigInt
        // division truncates, so the multiplication comes first.
        Assert.Equal(GameCore.ins.CalDmgBombing(1), Ship.ins.Dmg * (BigInt)GmCalc.Skill_SkilBomb_Dmg(DicSkill.Data(1), 1) * 110 / 100);
        var kit = Saved();
        Assert.Equal(3, kit.GetInt(DataKey.PlayerStar, 0));
        // The saved star levels sit under key 51; skill 1 is at level 2 there.
        Assert.Equal(2, kit.GetObject<Dictionary<int, int>>(51, null)[1]);
    }

    [Fact]
    public void GachaSpendsFiftyJewelsForPieces()
    {
        Play.Veteran();
        Play.Press<UiSimpleBtn>("BtnCallGacha");
        Play.Wait(1);
        Assert.True(UiGacha.ins.gameObject.activeSelf);
        Play.Press<UiGacha>("BtnGacha");
        Assert.Equal(Msg.ASK_GACHA_PLAY, UiMsg.ins.lbMsg.text);
        Play.Press<UiMsg>("BtnYes");
        // Without jewels the game refuses after Yes, and no pieces are given.
        Assert.True(Play.Until(() => UiMsg.ins.gameObject.activeSelf && UiMsg.ins.lbMsg.text == Msg.Error_LackJewel, 3));
        Play.Press<UiMsg>("BtnYes");
        Assert.Equal("0", PUtil.ToMoney(PlayerInfo.Ins.piece));

        // 60 jewels minus the 50 a play costs leaves 10, which is checked live and in the save.
        GameCore.ins.PlusJewel(60);
        Play.Press<UiGacha>("BtnGacha");
        Play.Press<UiMsg>("BtnYes");
        Assert.Equal(10, (int)PlayerInfo.Ins.Jewel);
        // ToMoney adds thousands separators, so they are stripped before parsing.
        int pieces = int.Parse(PUtil.ToMoney(PlayerInfo.Ins.piece).Replace(",", ""));
        var rows = DicGacha.dicData.Values;
        // The result must fall inside the widest range across all gacha rows, since the row drawn
        // is not known.
        Assert.InRange(pieces, rows.Min(r => r.piece_min), rows.Max(r => r.piece_max));
        Assert.Equal("x " + PUtil.ToMoney(pieces), UiGacha.ins.lbGachaCount.text);
        // Five seconds let the result play out before Cancel closes the panel.
        Play.Wait(5);
        Play.Press<UiGacha>("BtnCancel");
        Play.Wait(1);
        Assert.False(UiGacha.ins.gameObject.activeSelf);
        Assert.Equal(10, Saved().GetInt(DataKey.PlayerJewl, 0));
    }

    [Fact]
    public void BulkModeChargesEachStepAndStopsWhenGoldRunsOut()
    {
        Play.Veteran();
        OpenMenu("MenuFighter");
        Play.Press<UiMenu>("BtnToggleUpgradeCountMode");    // x10
        var spd = Row(EItemType.WeaponSpeed);
        int index = PlayerInfo.Ins.spinSpeedIndex;
        BigInt ten = GameCore.ins.Cost_SpinSpeed(10);
        Assert.Equal($"gold {ten.ToGameDisplay()}", spd.lbNormalGold.text);
        // In bulk mode the upgrade label shows the speed ten steps ahead, without the colour tag
        // of the description.
        Assert.Equal($"{DicSpinSpeed.Data(index + 10).spinSpeed} / min", spd.lbNormalUpgrade.text);
        // A count of 2 below the weapon's remaining levels comes back unchanged.
        Assert.Equal(2, GameCore.ins.UpgradeAbleCount_SpinAtk(2));  // a count below the weapon's levels left is kept

        // Gold for the first three steps only: three are paid and kept.
        BigInt three = GameCore.ins.Cost_SpinSpeed(3);
        // Exactly the three-step price plus one: the x10 press pays three steps and keeps them,
        // and the extra unit is the only gold left.
        GameCore.ins.PlusGold(int.Parse(three.ToString()) + 1);
        Press(spd);
        Assert.Equal(index + 3, PlayerInfo.Ins.spinSpeedIndex);
        Assert.Equal("1", PlayerInfo.Ins.Gold.ToString());

        // x100 on a skill stops at its maximum level and prices only the levels left.
        Play.Press<UiMenu>("BtnToggleUpgradeCountMode");    // x100
        GameCore.ins.PlusGold(1000000);
        var homing = Row(EItemType.SKill, 2);
        Press(homing);                                      // buy at level 1
        var info = (InfoSkill)homing.infoBase;
        // After the buy at level 1, x100 is capped at maxLevel - 1 steps, and the label prices
        // only those steps.
        BigInt rest = GameCost.Skill_Upgrade_Expect(info, 1, info.maxLevel - 1);
        Assert.Equal($"gold {rest.ToGameDisplay()}", homing.lbNormalGold.text);
        BigInt gold = PlayerInfo.Ins.Gold;
        Press(homing);
        Assert.Equal(info.maxLevel, GameLevel.SkillLevel(2));
        Assert.Equal(gold - rest, PlayerInfo.Ins.Gold);
        // At the maximum level the button reads MAX_LEVEL.
        Assert.Equal(Msg.MAX_LEVEL, homing.lbNormalUpgrade.text);
    }

    [Fact]
    public void PurchasesAreRefusedWithTheirMessageAndChargeNothing()
    {
        Play.Veteran();
        var core = GameCore.ins;
        // GameCore refusals are returned in the ResultBox message and charge nothing.
        Assert.Equal(Msg.Error_LackStar, Result(cb => core.Star_Buy(1, cb)).msg);
        Assert.Equal(Msg.Error_AlreadyHave, GameCore.BuyShipAndEquip(1).msg);
        // Ship 3 is refused for jewels even though other costs are not met either, so jewels are
        // checked first; ship 1 stays equipped.
        Assert.Equal(Msg.Error_LackJewel, GameCore.BuyShipAndEquip(3).msg);     // gems are checked first
        Assert.Equal(1, PlayerInfo.Ins.shipIndex);

        // Owned and maxed things are refused too.
        GameCore.ins.PlusGold(50);
        Assert.True(Result(cb => core.BuyTrooper(1, cb)).isSuccess);
        Assert.Equal(Msg.Error_AlreadyHave, Result(cb => core.BuyTrooper(1, cb)).msg);
        Assert.Equal(Msg.Error_LackGold, Result(cb => core.UpgradeTrooper(1, 100, cb)).msg);
        Assert.Equal(1, PlayerInfo.Ins.GetTrooperLevel(1));
        // Two stars buy star skill 1 and leave none for the upgrade, which costs 3.
        GameCore.ins.PlusStar(2);
        Assert.True(Result(cb => core.Star_Buy(1, cb)).isSuccess);
        Assert.Equal(Msg.Error_LackStar, Result(cb => core.Star_Upgrade(1, cb)).msg);
        Assert.Equal(1, StarManager.ins.Level(1));

        // A cooldown reset is refused on a skill that is ready.
        GameCore.ins.PlusGold(100);
        // Skill 1 is bought and not used, so it is ready and its cooldown reset is refused.
        Assert.True(Result(cb => core.BuyOrUpgrade(DicSkill.Data(1), 1, cb)).isSuccess);
        Assert.Equal(Msg.ALREADY_CAN_ABLETO_USE_SKILL, core.ResetCooldownAtTest(1).msg);
    }

    [Fact]
    public void PurchasesSurviveARelaunch()
    {
        Play.Veteran();
        GameCore.ins.PlusGold(200000);
        GameCore.ins.PlusPiece(10);
        GameCore.ins.PlusStar(2);
        var core = GameCore.ins;
        Assert.True(Result(cb => core.BuyOrUpgrade(DicSkill.Data(3), 1, cb)).isSuccess);
        Assert.True(Result(cb => core.BuyTrooper(1, cb)).isSuccess);
        // Nine levels on top of the bought one give level 10, which unlocks the fighter-attack
        // passive that the relaunch must restore.
        Assert.True(Result(cb => core.UpgradeTrooper(1, 9, cb)).isSuccess);
        Assert.True(Result(cb => core.Star_Buy(1, cb)).isSuccess);
        Assert.True(GameCore.BuyShipAndEquip(2).isSuccess);
        BigInt dmg = Ship.ins.Dmg;
        BigInt gold = PlayerInfo.Ins.Gold;
        // The explicit save puts every purchase on disk before the relaunch.
        SaveManager.ins.Save();

        // Relaunch, title and fight rebuild the scene from the save. Gold, the skill button, the
        // trooper and its passive, the star bonus, ship 2 and the same damage must all come back.
        Play.Relaunch();
        Play.Title();
        Play.TouchToFight();
        Assert.Equal(gold, PlayerInfo.Ins.Gold);
        Assert.Equal(1, GameLevel.SkillLevel(3));
        Assert.NotNull(SkillButton(3));
        Assert.Equal(10, PlayerInfo.Ins.GetTrooperLevel(1));
        Assert.Single(TrooperManager.ins.GetComponentsInChildren<Trooper>());
        Assert.Equal(10f, TrooperPassive.ins.fighterAtkPersent);
        Assert.Equal(10, StarManager.ins.fighterAtkUp);
        Assert.Equal(2, PlayerInfo.Ins.shipIndex);
        Assert.Equal(dmg, Ship.ins.Dmg);
    }

    [Fact]
    public void EveryStarSkillReachesWhatItRaises()
    {
        Play.Veteran();
        // Ten stars pay for star skills 3 to 7 at 2 each, leaving 0.
        GameCore.ins.PlusStar(10);
        OpenMenu("MenuStar");
        var (homing, copy, auto) = (DicSkill.Data(2), DicSkill.Data(3), DicSkill.Data(4));
        // The baselines are computed before any star skill is bought, so each check compares
        // against the unboosted value.
        int crit = GmCalc.Skill_Homing_Value(homing, 10);
        float copyTime = GmCalc.Skill_HeroCopy_Duration(copy, 1), autoTime = GmCalc.Skill_AutoGold_ActiveTime(auto, 1);
        BigInt gold = GmCalc.MonsterDeadGold(50);
        int stars = GmCalc.GetAbleStar(100);
        for (int i = 3; i <= 7; i++) Press(Row(EItemType.Star, i));
        Assert.Equal(0, (int)PlayerInfo.Ins.Star);
        // The boosts are +5% homing crit, +5 seconds of copy time, +5 seconds of auto-gold time,
        // +10% monster gold and +10% stars.
        Assert.Equal(crit + crit * 5 / 100, GmCalc.Skill_Homing_Value(homing, 10));
        Assert.Equal(copyTime + 5, GmCalc.Skill_HeroCopy_Duration(copy, 1));
        Assert.Equal(autoTime + 5, GmCalc.Skill_AutoGold_ActiveTime(auto, 1));
        Assert.Equal(gold + gold * 10 / 100, GmCalc.MonsterDeadGold(50));
        Assert.Equal(stars + stars / 10, GmCalc.GetAbleStar(100));
        // The increments must be above zero, or integer rounding would let the equality checks
        // pass without any boost.
        Assert.True(gold * 10 / 100 > 0 && stars / 10 > 0 && crit * 5 / 100 > 0);
    }
}
