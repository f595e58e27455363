/*
 * Runs the first-session tutorial as a chain of coroutines, one step at a time. NextTutorial scans
 * saved flags in a fixed order and starts the first step whose flag is missing. Each step saves
 * its own flag and most then call NextTutorial again, so the chain moves on. Several steps first
 * check game state and, if the player already did the action, mark the step done and skip ahead. A
 * typical step sets which menu buttons show, waits until nothing is blocking, shows a UiTutorial
 * page, then moves a hand pointer to the target until the player acts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; OnDestroy clears it only while it still points at this instance, so a newer
    /// instance is not cleared by an older one going away.
    /// </summary>
    public static TutorialManager ins { get; private set; }

    void Awake() {
        ins = this;
    }

    void OnDestroy() {
        if (ins == this) {
            ins = null;
        }
    }

    /// <summary>
    /// Calling this again resumes from the first step whose flag is still missing.
    /// </summary>
    public void Init() {

        NextTutorial();
    }

    /// <summary>
    /// Order matters: the first missing flag wins and the method returns at once, so each call
    /// starts at most one step coroutine. With every flag saved, nothing starts.
    /// </summary>
    void NextTutorial() {

        if (!GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_HOW_TO)) {
            StartCoroutine(Tutorial_HowTo());
            return;
        }

        if (!GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_WEAPON_UPGRADE)) {
            StartCoroutine(Tutorial_WeaponUpgrade());
            return;
        }

        if (!GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_TROOPER_BUY)) {
            StartCoroutine(Tutorial_TrooperBuy());
            return;
        }

        if (!GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_BOMBING_BUY)) {
            StartCoroutine(Tutorial_Bombing());
            return;
        }

        if (!GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_SPIN_SPEED_UPGRADE)) {
            StartCoroutine(Tutorial_SpinSpeedBuy());
            return;
        }
        
        if (!GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_DESC_ARCHIEVEMENT)) {
            StartCoroutine(Tutorial_Archievement());
            return;
        }
        
        if (!GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_PINGPONG)) {
            StartCoroutine(Tutorial_PingPong());
            return;
        }
        
        if (!GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_SHOP)) {
            StartCoroutine(Tutorial_Shop());
            return;
        }
        
        if (!GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_METEOR)) {
            StartCoroutine(Tutorial_Meteor());
            return;
        }

        if (!GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_INBOUND)) {
            StartCoroutine(Tutorial_Inbound());
            return;
        }
        
        if (!GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_STAR_USING)) {
            StartCoroutine(Tutorial_StarUsing());
            return;
        }
        
        if (!GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_FEVER_SHOW)) {
            StartCoroutine(Tutorial_FeverShow());
            return;
        }
        
        if (!GameFlag.ins.HasSavedFlag(Const.FLAG_TUTORIAL_ULTRA_FEVER_ACTIVE)) {
            StartCoroutine(Tutorial_UltraFeverActive());
            return;
        }
    }

    IEnumerator Tutorial_HowTo() {

        // Players already past monster index 1 skip the intro; the flag is still saved so the
        // check is not repeated.
        if (Monster.ins.lastestIndex > 1) {

            GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_HOW_TO);

            NextTutorial();
            yield break;
        }

        UiMenuBtns.ins.HideFighter();
        UiMenuBtns.ins.HideTrooper();
        UiMenuBtns.ins.HideStar();
        UiMenuBtns.ins.HideShop();
        UiMenuBtns.ins.HideUpgrade();
        UiMenuBtns.ins.HideFly();

        // A short pause, then a wait until no blocking object is open, so the page does not open
        // over another popup.
        yield return new WaitForSeconds(1f);

        yield return new WaitUntil(() => BlockingObject.nothingBlocking);

        // The block overlay stays only while the page is shown; the page's own GameObject going
        // inactive is the sign that the player closed it.
        UiTutorialBlock.ins.BringIn();
        UiTutorial.ins.showAll = false;
        StartCoroutine(UiTutorial.ins.BringInRoutine(1));

        yield return new WaitWhile(() => UiTutorial.ins.gameObject.activeSelf);
        UiTutorialBlock.ins.DissMiss();

        // The step ends once Controller reports the hand guide inactive.
        Controller.ins.StartHandGuide();

        yield return new WaitWhile(() => Controller.ins.activeHandGuide);

        GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_HOW_TO);

        NextTutorial();
        yield break;
    }

    IEnumerator Tutorial_WeaponUpgrade() {

        // Same test as the loop exit below: a weapon index of 1 or more with a level above 0
        // counts as done.
        if (GameLevel.WeaponIndex >= 1 && GameLevel.WeaponLevel > 0) {

            GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_WEAPON_UPGRADE);

            NextTutorial();
            yield break;
        }

        UiMenuBtns.ins.HideFighter();
        UiMenuBtns.ins.HideTrooper();
        UiMenuBtns.ins.HideStar();
        UiMenuBtns.ins.HideShop();
        UiMenuBtns.ins.HideUpgrade();
        UiMenuBtns.ins.HideFly();

        // Only the weapon entry is usable and scrolling is frozen, so the pointed-at item stays in
        // place.
        UiMenuFighter.ins.LockAll();
        UiMenuFighter.ins.UnLockWeapon();
        UiMenuFighter.ins.LockScroll(true);

        yield return new WaitForSeconds(4f);

        // The cost is read once; the page waits until the player can afford it, so the step never
        // asks for a purchase they cannot make.
        BigInt cost = GameCost.WeaponAtkUpgradeCost();
        yield return new WaitWhile(() => PlayerInfo.Ins.Gold < cost);

        yield return new WaitUntil(() => BlockingObject.nothingBlocking);

        UiTutorialBlock.ins.BringIn();
        UiTutorial.ins.showAll = false;
        StartCoroutine(UiTutorial.ins.BringInRoutine(2));

        yield return new WaitWhile(() => UiTutorial.ins.gameObject.activeSelf);
        UiTutorialBlock.ins.DissMiss();

        UiMenuBtns.ins.ShowFighter();

        // Polls every 0.1 s, pointing at the Fighter button while the menu is closed and at the
        // weapon item while it is open, so the pointer follows the player opening or closing the
        // menu.
        for (; ; ) {

            if (!UiMenuFighter.ins.gameObject.activeInHierarchy) {

                UiHandGuide.ins.BringIn(UiMenuBtns.ins.btnFighter.transform);
            }

            if (UiMenuFighter.ins.gameObject.activeInHierarchy) {

                UiHandGuide.ins.BringIn(UiMenuFighter.ins.WeaponItemBtn().transform);
            }

            if (GameLevel.WeaponIndex >= 1 && GameLevel.WeaponLevel > 0) {
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }

        // The flag is saved before the pointer is hidden and the scroll lock is released.
        GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_WEAPON_UPGRADE);

        UiHandGuide.ins.DissMiss();

        UiMenuFighter.ins.LockScroll(false);

        NextTutorial();
        yield break;
    }

    IEnumerator Tutorial_TrooperBuy() {

        if (GmCheck.HasTrooper(Const.BASE_TROOPER_INDEX)) {

            GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_TROOPER_BUY);

            NextTutorial();
            yield break;
        }

        // The Fighter button is shown again; the Trooper button stays hidden until the page is
        // closed.
        UiMenuBtns.ins.ShowFighter();

        UiMenuBtns.ins.HideTrooper();
        UiMenuBtns.ins.HideStar();
        UiMenuBtns.ins.HideShop();
        UiMenuBtns.ins.HideUpgrade();
        UiMenuBtns.ins.HideFly();

        UiMenuFighter.ins.LockAll();
        UiMenuFighter.ins.UnLockWeapon();

        yield return new WaitForSeconds(4f);

        BigInt cost = GameCost.Cost_Trooper_Buy(Const.BASE_TROOPER_INDEX);
        yield return new WaitWhile(() => PlayerInfo.Ins.Gold < cost);

        yield return new WaitUntil(() => BlockingObject.nothingBlocking);

        UiTutorialBlock.ins.BringIn();
        UiTutorial.ins.showAll = false;
        StartCoroutine(UiTutorial.ins.BringInRoutine(3));

        yield return new WaitWhile(() => UiTutorial.ins.gameObject.activeSelf);
        UiTutorialBlock.ins.DissMiss();

        UiMenuBtns.ins.ShowTrooper();

        for (; ; ) {

            if (!UiMenuTrooper.ins.gameObject.activeInHierarchy) {

                UiHandGuide.ins.BringIn(UiMenuBtns.ins.btnTrooper.transform);
            }

            if (UiMenuTrooper.ins.gameObject.activeInHierarchy) {

                // Points at the button background of the base trooper entry inside the trooper
                // menu.
                UiHandGuide.ins.BringIn(UiMenuTrooper.ins.GetTrooperBtn(Const.BASE_TROOPER_INDEX).goBtnBG.transform);
            }

            if (GmCheck.HasTrooper(Const.BASE_TROOPER_INDEX)) {
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }

        GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_TROOPER_BUY);

        UiHandGuide.ins.DissMiss();

        NextTutorial();
        yield break;
    }

    IEnumerator Tutorial_Bombing() {
        
        if (GmCheck.HasSkill(Const.INDEX_SKILL_BOMB)) {

            GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_BOMBING_BUY);

            NextTutorial();
            yield break;
        }

        UiMenuBtns.ins.ShowFighter();

        UiMenuBtns.ins.ShowTrooper();
        UiMenuBtns.ins.HideStar();
        UiMenuBtns.ins.HideShop();
        UiMenuBtns.ins.HideUpgrade();
        UiMenuBtns.ins.HideFly();

        UiMenuFighter.ins.LockAll();
        UiMenuFighter.ins.UnLockWeapon();

        yield return new WaitForSeconds(4f);

        // Unlike the other purchase steps, this one tops up gold: if gold is short by any amount
        // the full cost is added, e.g. gold 30 and cost 100 leave 130, so the wait below passes at
        // once.
        BigInt cost = GameCost.Skill_BuyCost(Const.INDEX_SKILL_BOMB);

        if (PlayerInfo.Ins.Gold < cost) {
            PlayerInfo.Ins.PlusGold(cost);
        }

        yield return new WaitWhile(() => PlayerInfo.Ins.Gold < cost);

        yield return new WaitUntil(() => BlockingObject.nothingBlocking);

        UiTutorialBlock.ins.BringIn();
        UiTutorial.ins.showAll = false;
        StartCoroutine(UiTutorial.ins.BringInRoutine(7));

        yield return new WaitWhile(() => UiTutorial.ins.gameObject.activeSelf);
        UiTutorialBlock.ins.DissMiss();

        // The bombing entry unlocks only after the page is closed.
        UiMenuFighter.ins.UnLockBombing();

        for (; ; ) {

            if (!UiMenuFighter.ins.gameObject.activeInHierarchy) {

                UiHandGuide.ins.BringIn(UiMenuBtns.ins.btnFighter.transform);
            }

            if (UiMenuFighter.ins.gameObject.activeInHierarchy) {

                // Scroll position and lock are reapplied on each tick while the menu is open.
                UiMenuFighter.ins.ScrollToBombing();
                UiMenuFighter.ins.LockScroll(true);

                UiHandGuide.ins.BringIn(UiMenuFighter.ins.GetSkillItem(Const.INDEX_SKILL_BOMB).goBtnBG.transform);
            }

            if (GmCheck.HasSkill(Const.INDEX_SKILL_BOMB)) {
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }

        // Second phase: after buying, the player must close the menu and trigger the bomb. The
        // pointer goes to the Fighter button while the menu is open and to the bomb's background
        // on the skill bar otherwise, until the bomb becomes active.
        for (; ; ) {

            if (UiMenuFighter.ins.gameObject.activeInHierarchy) {

                UiHandGuide.ins.BringIn(UiMenuBtns.ins.btnFighter.transform);

            } else {

                UiHandGuide.ins.BringIn(UiSkill.Ins.GetBombingSkillBackground().transform);
            }

            if (Skill_Bomb.ins.IsActive) {
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }

        UiHandGuide.ins.DissMiss();

        // The flag is saved once the bomb is active, but the chain moves on only after the bomb is
        // no longer active.
        GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_BOMBING_BUY);

        UiMenuFighter.ins.LockScroll(false);

        yield return new WaitWhile(() => Skill_Bomb.ins.IsActive);

        NextTutorial();
        yield break;
    }

    IEnumerator Tutorial_SpinSpeedBuy() {

        // Any spinner speed level above 1 means the upgrade was already bought.
        if (GameLevel.SpinnerSpeedLevel() > 1) {

            GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_SPIN_SPEED_UPGRADE);

            NextTutorial();
            yield break;
        }

        UiMenuBtns.ins.ShowFighter();

        UiMenuBtns.ins.ShowTrooper();
        UiMenuBtns.ins.HideStar();
        UiMenuBtns.ins.HideShop();
        UiMenuBtns.ins.HideUpgrade();
        UiMenuBtns.ins.HideFly();

        UiMenuFighter.ins.LockAll();
        UiMenuFighter.ins.UnLockWeapon();
        UiMenuFighter.ins.UnLockBombing();

        yield return new WaitForSeconds(4f);

        BigInt cost = GameCost.WeaponSpeedUpgradeCost();
        yield return new WaitWhile(() => PlayerInfo.Ins.Gold < cost);

        yield return new WaitUntil(() => BlockingObject.nothingBlocking);

        UiTutorialBlock.ins.BringIn();
        UiTutorial.ins.showAll = false;
        StartCoroutine(UiTutorial.ins.BringInRoutine(8));

        yield return new WaitWhile(() => UiTutorial.ins.gameObject.activeSelf);
        UiTutorialBlock.ins.DissMiss();

        UiMenuFighter.ins.UnLockWeaponSpeed();

        for (; ; ) {

            if (!UiMenuFighter.ins.gameObject.activeInHierarchy) {

                UiHandGuide.ins.BringIn(UiMenuBtns.ins.btnFighter.transform);
            }

            if (UiMenuFighter.ins.gameObject.activeInHierarchy) {

                // Scrolls to the same position as the bombing step before pointing at the speed
                // item.
                UiMenuFighter.ins.ScrollToBombing();
                UiMenuFighter.ins.LockScroll(true);

                UiHandGuide.ins.BringIn(UiMenuFighter.ins.GetWeaponSpeedItem().goBtnBG.transform);
            }

            if (GameLevel.SpinnerSpeedLevel() > 1) {
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }

        UiHandGuide.ins.DissMiss();

        GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_SPIN_SPEED_UPGRADE);

        // Ends the menu lock-down: every Fighter entry becomes usable again.
        UiMenuFighter.ins.UnLockAll();
        UiMenuFighter.ins.LockScroll(false);

        NextTutorial();
        yield break;
    }
    
    
    /// <summary>
    /// No skip check: this step runs whenever its flag is missing, whatever the game state.
    /// </summary>
    IEnumerator Tutorial_Archievement() {
        UiMenuBtns.ins.ShowFighter();
        
        UiMenuBtns.ins.ShowTrooper();
        UiMenuBtns.ins.HideStar();
        UiMenuBtns.ins.HideShop();
        UiMenuBtns.ins.HideUpgrade();
        UiMenuBtns.ins.HideFly();
        
        // Keeps the inbound entry closed until the inbound step.
        UiMenuFighter.ins.LockInbound();

        yield return new WaitForSeconds(4f);
        
        yield return new WaitUntil(() => BlockingObject.nothingBlocking);
        
        UiTutorialBlock.ins.BringIn();
        UiTutorial.ins.showAll = false;
        StartCoroutine(UiTutorial.ins.BringInRoutine(9));
        
        yield return new WaitWhile(() => UiTutorial.ins.gameObject.activeSelf);
        UiTutorialBlock.ins.DissMiss();
        
        for (; ; ) {
            
            // The step ends as soon as the achievements view opens; the pointer anchors at the
            // right-bottom of the top-menu button.
            if (!UiArchivement.ins.gameObject.activeInHierarchy) {

                Transform t_target = UiTopMenu.ins.spriteBtnArchive.transform;
                UiHandGuide.ins.BringIn(t_target, AnchorType.RightBottom);
            }
            
            if (UiArchivement.ins.gameObject.activeInHierarchy) {
                break;
            }
            
            yield return new WaitForSeconds(0.1f);
        }
        
        UiHandGuide.ins.DissMiss();
        
        GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_DESC_ARCHIEVEMENT);

        NextTutorial();
        yield break;
    }

    IEnumerator Tutorial_PingPong() {
        UiMenuBtns.ins.ShowFighter();
        
        UiMenuBtns.ins.ShowTrooper();
        UiMenuBtns.ins.HideStar();
        UiMenuBtns.ins.HideShop();
        UiMenuBtns.ins.HideUpgrade();
        UiMenuBtns.ins.HideFly();
        
        UiMenuFighter.ins.LockInbound();

        yield return new WaitForSeconds(4f);
        
        // Requests a ping-pong monster for the next spawn, then polls every frame until one is
        // current.
        Monster.ins.allowedFightPingpong = true;
        Monster.ins.nextMonsterIsPingpong = true;
        
        for (; ; ) {
            
            if (Monster.ins.IsPingpongMonster()) {
                break;
            }
            
            yield return null;
        }
        
        // The monster is invincible while the page is open, and the next-monster request is
        // cleared once it has appeared.
        Monster.ins.invincibility = true;
        Monster.ins.nextMonsterIsPingpong = false;

        yield return new WaitUntil(() => BlockingObject.nothingBlocking);
        
        // From here on the pages open without the UiTutorialBlock overlay.
        UiTutorial.ins.showAll = false;
        StartCoroutine(UiTutorial.ins.BringInRoutine(4));

        yield return new WaitWhile(() => UiTutorial.ins.gameObject.activeSelf);

        Monster.ins.invincibility = false;

        GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_PINGPONG);
        NextTutorial();
        yield break;
    }
    
    IEnumerator Tutorial_Shop() {
        UiMenuBtns.ins.ShowFighter();
        
        UiMenuBtns.ins.ShowTrooper();
        UiMenuBtns.ins.HideStar();
        UiMenuBtns.ins.HideShop();
        UiMenuBtns.ins.HideUpgrade();
        UiMenuBtns.ins.HideFly();

        UiMenuFighter.ins.LockInbound();
        yield return new WaitForSeconds(4f);

        yield return new WaitUntil(() => BlockingObject.nothingBlocking);

        UiTutorial.ins.showAll = false;
        StartCoroutine(UiTutorial.ins.BringInRoutine(5));
        
        yield return new WaitWhile(() => UiTutorial.ins.gameObject.activeSelf);

        // The Shop button appears only after the page is closed; the step ends when the shop
        // opens, not on any purchase.
        UiMenuBtns.ins.ShowShop();

        for (; ; ) {

            if (!UiMenuShop.ins.gameObject.activeInHierarchy) {
                Transform t_target = UiMenuBtns.ins.btnShop.transform;
                UiHandGuide.ins.BringIn(t_target);
            }
            
            if (UiMenuShop.ins.gameObject.activeInHierarchy) {
                break;
            }
            
            yield return new WaitForSeconds(0.1f);
        }

        UiHandGuide.ins.DissMiss();

        GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_SHOP);

        NextTutorial();
        yield break;
    }
    
    IEnumerator Tutorial_Meteor() {
        UiMenuBtns.ins.ShowFighter();
        
        UiMenuBtns.ins.ShowTrooper();
        UiMenuBtns.ins.HideStar();
        UiMenuBtns.ins.ShowShop();
        UiMenuBtns.ins.HideUpgrade();
        UiMenuBtns.ins.HideFly();

        UiMenuFighter.ins.LockInbound();
        yield return new WaitForSeconds(4f);

        yield return new WaitUntil(() => BlockingObject.nothingBlocking);

        UiTutorial.ins.showAll = false;
        StartCoroutine(UiTutorial.ins.BringInRoutine(6));
        
        yield return new WaitWhile(() => UiTutorial.ins.gameObject.activeSelf);
        
        // Releases the meteor lock and starts a meteor; the step ends when the meteor is no longer
        // touchable.
        Meteor.ins.lockByTutorial = false;
        Meteor.ins.PlayByTutorial();
        
        yield return new WaitWhile(() => Meteor.ins.isTouchAble);

        GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_METEOR);

        NextTutorial();
        yield break;
    }
    
    IEnumerator Tutorial_Inbound() {
        
        // Done if the player already has at least one inbound.
        if (PlayerInfo.Ins.inboundCount > 0) {

            GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_INBOUND);

            NextTutorial();
            yield break;
        }
        
        UiMenuBtns.ins.ShowFighter();
        
        UiMenuBtns.ins.ShowTrooper();
        UiMenuBtns.ins.HideStar();
        UiMenuBtns.ins.ShowShop();
        UiMenuBtns.ins.HideUpgrade();
        UiMenuBtns.ins.HideFly();

        UiMenuFighter.ins.LockInbound();
        yield return new WaitForSeconds(4f);
        
        // The target stage is read once; the page waits while the monster index is below it, e.g.
        // a target of 20 waits through index 19.
        var inboundStage = GmCalc.nextInboundStage;
        yield return new WaitWhile(() => Monster.ins.lastestIndex < inboundStage);
        
        yield return new WaitUntil(() => BlockingObject.nothingBlocking);
        
        UiTutorial.ins.showAll = false;
        StartCoroutine(UiTutorial.ins.BringInRoutine(10));
        
        yield return new WaitWhile(() => UiTutorial.ins.gameObject.activeSelf);
        
        // Inbound unlocks only after the page is closed.
        UiMenuFighter.ins.UnLockInbound();
        
        for (; ; ) {

            if (!UiMenuFighter.ins.gameObject.activeInHierarchy) {
                
                UiHandGuide.ins.BringIn(UiMenuBtns.ins.btnFighter.transform);
            }
            
            if (UiMenuFighter.ins.gameObject.activeInHierarchy) {
                
                UiMenuFighter.ins.ScrollToInbound();
                UiMenuFighter.ins.LockScroll(true);
                
                UiHandGuide.ins.BringIn(UiMenuFighter.ins.InboundMenuItem().goBtnBG.transform);
            }
            
            if (PlayerInfo.Ins.inboundCount > 0) {
                break;
            }
            
            // Polls every frame here rather than every 0.1 s.
            yield return null;
        }

        UiHandGuide.ins.DissMiss();
        
        // No NextTutorial call follows, so the steps after this one start on a later Init call.
        GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_INBOUND);
    }
    
    IEnumerator Tutorial_StarUsing() {
        UiMenuBtns.ins.ShowFighter();
        
        UiMenuBtns.ins.ShowTrooper();
        UiMenuBtns.ins.HideStar();
        UiMenuBtns.ins.ShowShop();
        UiMenuBtns.ins.HideUpgrade();
        UiMenuBtns.ins.HideFly();

        // Unlocks the inbound entry, since this step can run after the inbound step without
        // reaching its own unlock.
        UiMenuFighter.ins.UnLockInbound();
        yield return new WaitForSeconds(4f);
        
        yield return new WaitUntil(() => BlockingObject.nothingBlocking);
        
        UiTutorial.ins.showAll = false;
        StartCoroutine(UiTutorial.ins.BringInRoutine(11));
        
        yield return new WaitWhile(() => UiTutorial.ins.gameObject.activeSelf);
        
        // The Star button appears only after the page; the step ends as soon as the star menu
        // opens.
        UiMenuBtns.ins.ShowStar();
        
        for (; ; ) {
            
            if (!UiMenuStar.ins.gameObject.activeInHierarchy) {
                
                UiHandGuide.ins.BringIn(UiMenuBtns.ins.btnStar.transform);
            }
            
            if (UiMenuStar.ins.gameObject.activeInHierarchy) {
                break;
            }
            
            yield return null;
        }

        UiHandGuide.ins.DissMiss();
        
        GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_STAR_USING);

        NextTutorial();
        yield break;
    }
    
    IEnumerator Tutorial_FeverShow() {
        // From this step on every menu button is visible.
        UiMenuBtns.ins.ShowFighter();
        
        UiMenuBtns.ins.ShowTrooper();
        UiMenuBtns.ins.ShowStar();
        UiMenuBtns.ins.ShowShop();
        UiMenuBtns.ins.ShowUpgrade();
        UiMenuBtns.ins.ShowFly();
        yield return new WaitForSeconds(4f);
        
        yield return new WaitUntil(() => BlockingObject.nothingBlocking);
        
        UiTutorial.ins.showAll = false;
        StartCoroutine(UiTutorial.ins.BringInRoutine(12));
        
        yield return new WaitWhile(() => UiTutorial.ins.gameObject.activeSelf);
        
        for (; ; ) {
            
            if (!UiFeverDesc.ins.gameObject.activeInHierarchy) {
                
                // Points at the fever gauge until the fever description panel opens.
                Transform t_target = UiFever.ins.stGauge.transform;
                UiHandGuide.ins.BringIn(t_target);
            }
            
            if (UiFeverDesc.ins.gameObject.activeInHierarchy) {
                break;
            }
            
            yield return null;
        }

        UiHandGuide.ins.DissMiss();
        
        // The flag is saved as soon as the panel opens; the chain moves on only after the panel
        // closes.
        GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_FEVER_SHOW);

        yield return new WaitWhile(() => UiFeverDesc.ins.gameObject.activeInHierarchy);
        
        NextTutorial();
        yield break;
    }
    
    IEnumerator Tutorial_UltraFeverActive() {
        // Last step: the flag is saved before the message box opens, so the step counts as done
        // even if the player never answers.
        yield return new WaitUntil(() => BlockingObject.nothingBlocking);
        
        GameFlag.ins.AddSavedFlag(Const.FLAG_TUTORIAL_ULTRA_FEVER_ACTIVE);
        
        UiMsg.ins.BringIn(Msg.TUTORIAL_ULTRAFEVER_ACTIVE, OnResultUltraFeverActive, EMessageType.JustYes);
        yield return null;
    }
    
    /// <summary>
    /// rbox is not read, so any answer to the JustYes box activates ultra fever.
    /// </summary>
    void OnResultUltraFeverActive(ResultBox rbox) {
        FeverManager.ins.ActiveUltraFeverByTutorial();
    }
}
