/*
 * Drives one row of the upgrade and shop scroll lists, plus its new-item badge. Init stores the
 * entry and initializes mItemNewMark. UpdateDisplay dispatches on item type to set the icon, the
 * name and description labels, and either the two-line button or the one-line button. Each
 * UpdateBtn_* method computes the price for the selected upgrade amount into mUpgradeCost (gold)
 * or mIntCost (stars, stage), then calls DisplayUpgradeState. DisplayUpgradeState compares the
 * player's resources with that stored price to toggle the goBlind overlay, so it must run after
 * the matching UpdateBtn_* method. BtnNormalUpgrade sends clicks to the menu that owns the item
 * type.
 */
using UnityEngine;

public class ScrollItemUpgrade : MonoBehaviour
{
    /// <summary>
    /// Determines which Dic* table and which branch every update method uses.
    /// </summary>
    public InfoBase infoBase;

    public UILabel lbName, lbDesc;
    public UISprite stIconMain;
    public GameObject goBlind;
    public GameObject trooperGrid;

    [Header("BtnNormal")]
    public GameObject goNormalBtn;
    public UILabel lbNormalUpgrade;
    public UILabel lbNormalGold;

    [Header("BtnOneLine")]
    public GameObject btnOneLine;
    public UILabel lbOneLine;

    public ItemNewMark mItemNewMark;

    /// <summary>
    /// Gold price from the last UpdateBtn call for weapon, trooper and skill rows;
    /// DisplayUpgradeState reads it.
    /// </summary>
    private BigInt mUpgradeCost;
    /// <summary>
    /// Star price for Star rows; Inbound rows set it to the next stage only when inbound is not yet
    /// possible.
    /// </summary>
    private int mIntCost;

    /// <summary>
    /// One sprite per trooper skill set, used in order; it needs at least as many entries as the
    /// trooper has skill sets.
    /// </summary>
    public UISprite[] trooperIoncs;

    public GameObject goLock;
    public GameObject goBtnBG;

    /// <summary>
    /// Looked up lazily from the "Lock/Label" child the first time UpdateTutorialMent runs.
    /// </summary>
    private UILabel lbTutorialLockDesc;
    public void Init(InfoBase infoBase)
    {
        this.infoBase = infoBase;
        mItemNewMark.Init(infoBase);
    }

    /// <summary>
    /// WeaponAtk, WeaponSpeed and Skill all go to UiMenuFighter, and Inbound calls GameManager
    /// directly rather than a menu.
    /// </summary>
    public void BtnNormalUpgrade()
    {
        PUi.ins.PlayAudioClick();
        switch (infoBase.type)
        {
            case EItemType.WeaponAtk:
            case EItemType.WeaponSpeed:
                UiMenuFighter.ins.BuyOrUpgrade(this);
                break;
            case EItemType.Trooper:
                UiMenuTrooper.ins.BuyOrUpgrade(this);
                break;
            case EItemType.SKill:
                UiMenuFighter.ins.BuyOrUpgrade(this);
                break;
            case EItemType.Inbound:
                GameManager.ins.InBound();
                break;
            case EItemType.Star:
                UiMenuStar.ins.BuyOrUpgradeSkill(this);
                break;
            case EItemType.Shop:
                UiMenuShop.ins.Buy(this);
                break;
        }

    }

    /// <summary>
    /// Only activates the normal button when it is off, but always hides the one-line button.
    /// </summary>
    private void TurnOn_NormalBtn()
    {
        if (goNormalBtn.activeSelf == false)
        {
            goNormalBtn.SetActive(true);
        }
        btnOneLine.SetActive(false);
    }

    private void TurnOn_OneLineBtn()
    {
        if (btnOneLine.activeSelf == false)
        {
            btnOneLine.SetActive(true);
        }

        goNormalBtn.SetActive(false);
    }

    /// <summary>
    /// The tutorial lock text is set on every refresh. Only Trooper rows show the trooper grid, and
    /// Inbound and Shop rows use the one-line button.
    /// </summary>
    public void UpdateDisplay()
    {
        UpdateTutorialMent();
        switch (infoBase.type)
        {
            case EItemType.WeaponAtk:
                trooperGrid.SetActive(false);
                TurnOn_NormalBtn();
                UpdateDisplay_WeaponAtk();
                break;
            case EItemType.WeaponSpeed:
                trooperGrid.SetActive(false);
                TurnOn_NormalBtn();
                UpdateDisplay_WeaponSpeed();
                break;
            case EItemType.Trooper:
                trooperGrid.SetActive(true);
                TurnOn_NormalBtn();
                UpdateDisplay_Trooper();
                break;
            case EItemType.SKill:
                trooperGrid.SetActive(false);
                TurnOn_NormalBtn();
                UpdateDisplay_Skill();
                break;
            case EItemType.Inbound:
                trooperGrid.SetActive(false);
                TurnOn_OneLineBtn();
                UpdateDisplay_Inbound();
                break;
            case EItemType.Star:
                trooperGrid.SetActive(false);
                TurnOn_NormalBtn();
                UpdateDisplay_Star();
                break;
            case EItemType.Shop:
                trooperGrid.SetActive(false);
                TurnOn_OneLineBtn();
                UpdateDisplay_Shop();
                break;
        }
    }

    /// <summary>
    /// At max level only the name is rewritten; lbDesc keeps its previous text.
    /// </summary>
    private void UpdateDisplay_WeaponAtk()
    {
        SetIcon(Const.ICON_FIGHTER);

        if (GameCore.ins.isMaxLevelSpinAtk)
        {
            var info = DicSpinAtk.Data(Ship.ins.spinAtkIndex);
            lbName.text = DicLng.Data(info.nameCode) + $" LV.{Ship.ins.spinAtkIncrease}/{info.maxLevel}";
        }
        else
        {
            var info = DicSpinAtk.Data(Ship.ins.spinAtkIndex);
            lbName.text = DicLng.Data(info.nameCode) + $" LV.{Ship.ins.spinAtkIncrease}/{info.maxLevel}";
            lbDesc.text = string.Format("ATK : [E0E84DFF]{0}[-]", Ship.ins.Dmg.ToGameDisplay());
        }

        UpdateBtn_WeaponAtk();
    }

    private void UpdateDisplay_WeaponSpeed()
    {
        SetIcon(Const.ICON_SPINNER);

        // The level shown comes from GameLevel, while the speed value comes from the speed table
        // at PlayerInfo.Ins.spinSpeedIndex.
        int spinSpeedLev = GameLevel.SpinnerSpeedLevel();
        var spinSpeed = DicSpinSpeed.Data(PlayerInfo.Ins.spinSpeedIndex);

        lbName.text = $"{Msg.SPIN_SPEED_PER_MIN} Lv.{spinSpeedLev}";
        lbDesc.text = string.Format("[E0E84DFF]{0}[-] / min", spinSpeed.spinSpeed);
        UpdateBtn_WeaponSpeed();
    }

    private void UpdateDisplay_Trooper()
    {
        var troperInfo = DicTrooper.Data(infoBase.index);
        SetIcon(troperInfo.iconBase);

        bool hasTrooper = PlayerInfo.Ins.HasTrooper(infoBase.index);
        if (hasTrooper == true)
        {
            lbName.text = DicLng.Data(troperInfo.nameCode) + " Lv." + PlayerInfo.Ins.GetTrooperLevel(infoBase.index);
        }
        else
        {
            lbName.text = DicLng.Data(troperInfo.nameCode);
        }

        // The description is cleared because the DPS figure is appended to the name instead.
        lbDesc.text = string.Empty;
        lbName.text += "(DPS : " + GameCore.ins.CalDamageTrooper(infoBase.index).ToGameDisplay() + ")";

        UpdateTrooperIcon();

        UpdateBtn_Trooper();
    }

    private void UpdateDisplay_Skill()
    {
        var info = DicSkill.Data(infoBase.index);
        SetIcon(info.BaseIconName);


        // The name shows the current skill level; GameDesc builds the description from the skill
        // data.
        int levelBySkill = GameLevel.SkillLevel(infoBase.index);
        lbName.text = $"{DicLng.Data(info.nameCode)} Lv.{levelBySkill}";

        lbDesc.text = GameDesc.SkillDesc(info);

        UpdateBtn_Skill();
    }

    private void UpdateDisplay_Inbound()
    {
        var info = DicInbound.Data(infoBase.index);
        SetIcon(info.IconBase);

        lbName.text = DicLng.Data(info.nameCode);
        lbDesc.text = DicLng.Data(info.descCode);

        UpdateBtn_Inbound();
    }

    private void UpdateDisplay_Star()
    {
        var info = DicStar.Data(infoBase.index);
        SetIcon(info.iconBase);

        lbName.text = $"{DicLng.Data(info.nameCode)} Lv.{GameLevel.StarLevel(info.index)}";
        lbDesc.text = GameDesc.StarItemDesc(info);

        UpdateBtn_Star();
    }

    /// <summary>
    /// With a description, the name moves up to y = 19 to make room for it. Without one, the name
    /// sits at y = 0 and the description is hidden.
    /// </summary>
    private void UpdateDisplay_Shop()
    {
        var info = DicShop.Data(infoBase.index);
        if (info.showDesc)
        {
            Vector3 v = lbName.transform.localPosition;
            v.y = 19;
            lbName.transform.localPosition = v;
            lbDesc.gameObject.SetActive(true);
            lbName.text = DicLng.Data(info.nameCode);
            lbDesc.text = GameDesc.ShopItemDesc(info);
        }
        else
        {
            Vector3 v = lbName.transform.localPosition;
            v.y = 0;
            lbName.transform.localPosition = v;
            lbDesc.gameObject.SetActive(false);
            lbName.text = DicLng.Data(info.nameCode);
        }
        SetIcon(info.icon);
        UpdateBtn_Shop();
    }

    /// <summary>
    /// Refreshes only the button part. There is no Star case, so star buttons are refreshed only
    /// through UpdateDisplay.
    /// </summary>
    public void UpdateDisplay_Btn()
    {
        switch (infoBase.type)
        {
            case EItemType.WeaponAtk:
                UpdateBtn_WeaponAtk();
                break;
            case EItemType.WeaponSpeed:
                UpdateBtn_WeaponSpeed();
                break;
            case EItemType.Trooper:
                UpdateBtn_Trooper();
                break;
            case EItemType.SKill:
                UpdateBtn_Skill();
                break;
            case EItemType.Inbound:
                UpdateBtn_Inbound();
                break;
            case EItemType.Shop:
                UpdateBtn_Shop();
                break;
        }
    }

    private void UpdateBtn_WeaponAtk()
    {
        if (GameCore.ins.isMaxLevelSpinAtk)
        {
            lbNormalUpgrade.text = Msg.MAX_LEVEL;
            lbNormalGold.text = "-";
        }
        else
        {
            // ableCount is how many levels the chosen upgrade amount can buy right now, and it also
            // sets the price shown. For example, at Lv5 with ableCount 3 the button reads "Lv5 -> Lv8".
            int ableCount = GameCore.ins.UpgradeAbleCount_SpinAtk(UiMenu.ins.upgradeCount);

            // When the next level switches weapons, the label shows the plain upgrade text instead
            // of a level range.
            if (GameCore.ins.isNextLevelChangeWeapon)
            {
                lbNormalUpgrade.text = Msg.UPGRADE;
            }
            else
            {
                lbNormalUpgrade.text = $"Lv{Ship.ins.spinAtkIncrease} -> Lv{Ship.ins.spinAtkIncrease + ableCount}";
            }

            mUpgradeCost = GameCore.ins.Cost_SpinAtk(ableCount);
            lbNormalGold.text = $"gold {mUpgradeCost.ToGameDisplay()}";

        }
        DisplayUpgradeState();
    }

    private void UpdateBtn_WeaponSpeed()
    {
        if (GameCore.ins.isMaxLevelSpinSpeed)
        {
            lbNormalUpgrade.text = Msg.MAX_LEVEL;
            lbNormalGold.text = "-";
        }
        else
        {
            int ableCount = GameCore.ins.UpgradeAbleCount_SpinSpeed(UiMenu.ins.upgradeCount);

            // Previews the speed after buying ableCount levels. For example, index 4 with
            // ableCount 2 shows the speed stored at index 6.
            int nextIndex = PlayerInfo.Ins.spinSpeedIndex + ableCount;
            lbNormalUpgrade.text = $"{DicSpinSpeed.Data(nextIndex).spinSpeed} / min";

            mUpgradeCost = GameCore.ins.Cost_SpinSpeed(ableCount);
            lbNormalGold.text = $"gold {mUpgradeCost.ToGameDisplay()}";
        }
        DisplayUpgradeState();
    }

    private void UpdateBtn_Trooper()
    {
        if (GameCore.ins.IsMaxLevelTrooper(infoBase.index))
        {
            lbNormalUpgrade.text = Msg.MAX_LEVEL;
            lbNormalGold.text = "-";
        }
        else
        {
            // Number of levels the selected amount in UiMenu.ins.upgradeCount can buy for this
            // trooper.
            int ableCount = GameCore.ins.UpgradeAbleCount_Trooper(infoBase.index, UiMenu.ins.upgradeCount);

            // 구매버튼
            if (PlayerInfo.Ins.HasTrooper(infoBase.index) == false)
            {
                lbNormalUpgrade.text = Msg.BUY;
            }
            // 업그레이드
            else
            {
                int curTroperLevel = PlayerInfo.Ins.GetTrooperLevel(infoBase.index);

                // The label shows the DPS gain: damage at the current level plus ableCount minus
                // the current damage. For example, 100 now and 160 after gives +60.
                var nextLvDamage = GameCore.ins.CalDamageTrooper(infoBase.index, curTroperLevel + ableCount);
                var prvLvDamage = GameCore.ins.CalDamageTrooper(infoBase.index);

                lbNormalUpgrade.text = "+" + (nextLvDamage - prvLvDamage).ToGameDisplay() + " dps";

            }

            // A single call returns the price for either buying or upgrading, for the same
            // ableCount.
            mUpgradeCost = GameCore.ins.Cost_Trooper_UpgradeOrBuy(infoBase.index, ableCount);
            lbNormalGold.text = $"gold {mUpgradeCost.ToGameDisplay()}";
        }

        DisplayUpgradeState();
    }
    /// <summary>
    /// At max skill level it returns early, so mUpgradeCost keeps its last value;
    /// DisplayUpgradeState_Skill checks max level before reading it.
    /// </summary>
    private void UpdateBtn_Skill()
    {
        var level = GameLevel.SkillLevel(infoBase.index);

        var skillInfo = (InfoSkill)infoBase;
        if (GameLevel.IsMaxSkill(skillInfo, level))
        {
            lbNormalUpgrade.text = Msg.MAX_LEVEL;
            lbNormalGold.text = "-";
            DisplayUpgradeState();
            return;
        }

        // Levels to preview, limited by the skill's maxLevel and the selected upgrade amount.
        int ableCount = GameLevel.CalcUpgradeAble(
            level,
            skillInfo.maxLevel,
            UiMenu.ins.upgradeCount);

        // An unowned skill always shows the buy price, whatever the value of ableCount.
        if (GmCheck.HasSkill(infoBase.index) == false)
        {
            lbNormalUpgrade.text = Msg.BUY;
            mUpgradeCost = GameCost.Skill_BuyCost(skillInfo);
        }
        else
        {
            lbNormalUpgrade.text = GameDesc.SkillBtnDesc(skillInfo, level + ableCount);
            mUpgradeCost = GameCost.Skill_Upgrade_Expect(skillInfo, level, ableCount);
        }
        // The currency label comes from the skill's costType.
        lbNormalGold.text = string.Format(GameDesc.CostType(skillInfo.costType) + " {0}", mUpgradeCost.ToGameDisplay());
        DisplayUpgradeState();
    }

    private void UpdateBtn_Inbound()
    {
        // When inbound is possible the button shows the action; otherwise it shows the stage that
        // must be reached.
        if (GmCheck.canInbound)
        {
            lbOneLine.text = Msg.DO_INBOUND;
        }
        else
        {
            mIntCost = GmCalc.nextInboundStage;
            lbOneLine.text = string.Format(Msg.DESC_BTN_INBOUND, GmCalc.nextInboundStage);
        }

        DisplayUpgradeState();
    }

    private void UpdateBtn_Star()
    {
        // Price and label both depend on ownership; either way the cost goes to mIntCost and is
        // formatted as a star amount.
        if (StarManager.ins.HasSkill(infoBase.index) == false)
        {
            lbNormalUpgrade.text = Msg.BUY;
            mIntCost = GameCost.Star_BuyCost(infoBase.index);
            lbNormalGold.text = string.Format(Msg.X_STAR, mIntCost);
        }
        else
        {
            lbNormalUpgrade.text = GameDesc.StarBtnDesc(infoBase.index);
            mIntCost = GameCost.Star_UpgradeCost(infoBase.index);
            lbNormalGold.text = string.Format(Msg.X_STAR, mIntCost);
        }

        DisplayUpgradeState();
    }

    /// <summary>
    /// Shop rows are never blinded, and DisplayUpgradeState is not called for them.
    /// </summary>
    private void UpdateBtn_Shop()
    {
        if (goBlind.activeSelf)
        {
            goBlind.SetActive(false);
        }
        lbOneLine.text = BtnDesc_Shop();

        UpdateRemain_Shop();
    }

    private void UpdateRemain_Shop()
    {
        var shopInfo = DicShop.Data(infoBase.index);
        // Only delayed ad items get a countdown. When the timer is not ready, the countdown runs
        // on lbOneLine and calls UpdateBtn_Shop at the end, which refreshes the label and
        // re-checks the timer.
        if (Javis.ins.IsDealyShopItem(shopInfo))
        {
            if (AdTimer.ins.IsReady(shopInfo.index))
            {
                PRemainTime.InActive(lbOneLine.gameObject);
            }
            else
            {
                PRemainTime.Active(lbOneLine.gameObject, AdTimer.ins.EndTime(shopInfo.index), null, UpdateBtn_Shop);
            }
        }
    }

    /// <summary>
    /// Shop has no case here; its overlay is handled in UpdateBtn_Shop.
    /// </summary>
    public void DisplayUpgradeState()
    {
        switch (infoBase.type)
        {
            case EItemType.WeaponAtk:
                DisplayUpgradeState_WeaponAtk();
                break;
            case EItemType.WeaponSpeed:
                DisplayUpgradeState_WeaponSpeed();
                break;
            case EItemType.Trooper:
                DisplayUpgradeState_Trooper();
                break;
            case EItemType.SKill:
                DisplayUpgradeState_Skill();
                break;
            case EItemType.Inbound:
                DisplayUpgradeState_Inbound();
                break;
            case EItemType.Star:
                DisplayUpgradeState_Star();
                break;
        }
    }

    /// <summary>
    /// A max-level row is never blinded. Otherwise the row is blinded while gold is below the
    /// stored price, for example 900 gold against a cost of 1000. The activeSelf checks skip
    /// redundant SetActive calls.
    /// </summary>
    private void DisplayUpgradeState_WeaponAtk()
    {
        if (GameCore.ins.isMaxLevelSpinAtk == true)
        {
            if (goBlind.activeSelf)
            {
                goBlind.SetActive(false);
            }
        }
        else
        {
            if (PlayerInfo.Ins.Gold >= mUpgradeCost)
            {
                if (goBlind.activeSelf)
                {
                    goBlind.SetActive(false);
                }
            }
            else
            {
                if (goBlind.activeSelf == false)
                {
                    goBlind.SetActive(true);
                }
            }
        }
    }

    private void DisplayUpgradeState_WeaponSpeed()
    {
        if (GameCore.ins.isMaxLevelSpinSpeed == true)
        {
            if (goBlind.activeSelf)
            {
                goBlind.SetActive(false);
            }
        }
        else
        {
            if (PlayerInfo.Ins.Gold >= mUpgradeCost)
            {
                if (goBlind.activeSelf)
                {
                    goBlind.SetActive(false);
                }
            }
            else
            {
                if (goBlind.activeSelf == false)
                {
                    goBlind.SetActive(true);
                }
            }
        }
    }

    private void DisplayUpgradeState_Trooper()
    {
        if (GameCore.ins.IsMaxLevelTrooper(infoBase.index) == true)
        {
            if (goBlind.activeSelf)
            {
                goBlind.SetActive(false);
            }
        }
        else
        {
            if (PlayerInfo.Ins.Gold >= mUpgradeCost)
            {
                if (goBlind.activeSelf)
                {
                    goBlind.SetActive(false);
                }
            }
            else
            {
                if (goBlind.activeSelf == false)
                {
                    goBlind.SetActive(true);
                }
            }
        }
    }
    private void DisplayUpgradeState_Skill()
    {
        //스킬이 만렙이면,
        if (GameLevel.IsMaxSkill((InfoSkill)infoBase))
        {
            if (goBlind.activeSelf)
            {
                goBlind.SetActive(false);
            }
        }
        else
        {
            if (PlayerInfo.Ins.Gold >= mUpgradeCost)
            {
                if (goBlind.activeSelf)
                {
                    goBlind.SetActive(false);
                }
            }
            else
            {
                if (goBlind.activeSelf == false)
                {
                    goBlind.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Depends only on GmCheck.canInbound, not on mIntCost.
    /// </summary>
    private void DisplayUpgradeState_Inbound()
    {
        if (GmCheck.canInbound)
        {
            if (goBlind.activeSelf)
            {
                goBlind.SetActive(false);
            }
        }
        else
        {
            if (goBlind.activeSelf == false)
            {
                goBlind.SetActive(true);
            }
        }
    }

    private void DisplayUpgradeState_Star()
    {
        // The same cast-to-int comparison the badge uses. For example, 3 stars against a cost of 5
        // blinds the row.
        if ((int)PlayerInfo.Ins.Star >= mIntCost)
        {
            if (goBlind.activeSelf)
            {
                goBlind.SetActive(false);
            }
        }
        else
        {
            if (goBlind.activeSelf == false)
            {
                goBlind.SetActive(true);
            }
        }
    }

    private void UpdateTrooperIcon()
    {
        var data = DicTrooperSkill.Data(infoBase.index);
        int skillSetCount = data.skillSetAll.Count;

        int trooperIndex = infoBase.index;
        // Stays 0 for an unowned trooper, so only skill sets with openLevel 0 or less show as
        // open.
        int trooperLevel = 0;
        if (GmCheck.HasTrooper(trooperIndex))
        {
            trooperLevel = GameLevel.TrooperLevel(trooperIndex);
        }

        for (int i = 0; i < skillSetCount; i++)
        {
            TrooperSkillSet skillSet = data.skillSetAll[i];
            var stIcon = trooperIoncs[i];
            UpdateTrooperIcon(skillSet, stIcon, trooperLevel);
        }
    }

    private void UpdateTrooperIcon(TrooperSkillSet skillSet, UISprite stIcon, int trooperLevel)
    {
        // Open and locked sets use the same base icon name with different suffixes.
        var iconName = DicTrooperSkillDetail.dicDataByType[skillSet.skillType].iconName;

        // open 
        if (trooperLevel >= skillSet.openLevel)
        {

            stIcon.spriteName = iconName + "03s";
        }
        else
        {
            stIcon.spriteName = iconName + "02";
        }
    }

    private void SetIcon(string iconName)
    {
        stIconMain.spriteName = iconName;
        stIconMain.MakePixelPerfect();
    }

    /// <summary>
    /// Returns an empty string for an ad item whose timer is not ready; the countdown from
    /// UpdateRemain_Shop fills the label instead.
    /// </summary>
    private string BtnDesc_Shop()
    {
        InfoShop info = DicShop.Data(infoBase.index);
        string ret = string.Empty;
        switch (info.category)
        {
            case Const.CATEGORY_AD:
                if (AdTimer.ins.IsReady(info.index))
                {
                    PRemainTime.InActive(lbOneLine.gameObject);
                    ret = Msg.SEE_AD;
                }
                break;
            case Const.CATEGORY_EXCHANGE:
            case Const.CATEGORY_SKILL:
                // Exchange and skill items with the auto-ad subcategory show the ad text instead
                // of a jewel price.
                if(info.subCategory == Const.CATEGORY_AUTO_AD)
                {
                    ret = Msg.SEE_AD;
                }
                else
                {
                    ret = string.Format(Msg.JEWEL_X, info.cost);
                }
                break;
            case Const.CATEGORY_CASH:
                // Cash items show the localized price reported by the in-app purchase layer for
                // their productId.
                ret = PUnityInApp.ins.GetLocalizedPurchasePriceString(info.productId);
                break;
            case Const.CATEGORY_PINGPONG:
                ret = string.Format(Msg.JEWEL_X, info.cost);
                break;
        }

        return ret;
    }

    public void BtnHitSkillIcon()
    {
        UiTrooperSkillDesc.ins.BringIn(infoBase.index);
    }

    /// <summary>
    /// Called after a purchase so the badge drops its old state and re-evaluates its condition.
    /// </summary>
    public void ReCalNewMark()
    {
        mItemNewMark.ResetCondition();
    }

    void UpdateTutorialMent()
    {
        if (lbTutorialLockDesc == null)
        {
            lbTutorialLockDesc = this.transform.Find("Lock/Label").GetComponent<UILabel>();
        }
        lbTutorialLockDesc.text = Msg.UNLOCK_AFTER_TUTORIAL_COMPLETE;
    }

    /// <summary>
    /// Lock and UnLock only toggle the lock overlay; they do not affect goBlind or the buttons.
    /// </summary>
    public void Lock()
    {
        goLock.SetActive(true);
    }

    public void UnLock()
    {
        goLock.SetActive(false);
    }
}
