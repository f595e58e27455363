/*
 * Shows or hides a "new" badge for one shop or upgrade entry, based on whether the player has
 * reached the threshold for its first purchase or first upgrade. Init hides the object, maps the
 * item type to a category and picks a condition. If the entry qualifies, it stores a gold or
 * integer threshold and subscribes OnCheckingNow to NewMarkManager's onCheckingNow broadcast;
 * otherwise it unsubscribes and stays hidden. Each check compares player gold, stars or the latest
 * monster index against the stored threshold. On a state change it raises the static onChanged,
 * which ItemNewMarkParent uses to total the marks per category.
 */
using System;
using UnityEngine;

public class ItemNewMark : MonoBehaviour
{
    public enum CheckingType
    {
        BigInt,
        Int,
    }

    /// <summary>
    /// Entry this mark belongs to; its type picks the category and the condition, and its index
    /// selects the star, trooper or skill.
    /// </summary>
    public InfoBase infobase;
    public NewMarkCategory newMarkCategory;
    /// <summary>
    /// True while OnCheckingNow is subscribed to NewMarkManager.ins.onCheckingNow, so that
    /// subscribing and unsubscribing each happen at most once.
    /// </summary>
    public bool mActiveUpdaterByManager;
    /// <summary>
    /// Integer threshold read by the Star and Inbound checks.
    /// </summary>
    public int mValueForNewMark;
    /// <summary>
    /// Gold threshold read by the weapon, skill and trooper checks.
    /// </summary>
    public BigInt mGoldForNewMark;
    /// <summary>
    /// Current badge state; NewMarkOn and NewMarkOff act and raise onChanged only when this flips.
    /// </summary>
    public bool activeNewMark = false;

    /// <summary>
    /// Static, so it is shared by every instance; listeners receive the mark that changed and read
    /// its category and activeNewMark.
    /// </summary>
    public static Action<ItemNewMark> onChanged;

    /// <summary>
    /// Hides first so the badge stays off until a check turns it on. The category must be set
    /// before SetCondition, because the immediate first check can raise onChanged and listeners
    /// filter by category.
    /// </summary>
    public void Init(InfoBase infobase)
    {
        this.infobase = infobase;
        this.gameObject.SetActive(false);
        SetNewMarkCategory();
        SetCondition();
    }

    /// <summary>
    /// The manager instance is null-checked before unsubscribing; SetCondition_RevEvent then hides
    /// the object and clears the subscription flag.
    /// </summary>
    private void OnDestroy()
    {
        if (NewMarkManager.ins != null)
        {
            NewMarkManager.ins.onCheckingNow -= OnCheckingNow;
        }
        SetCondition_RevEvent();
    }

    /// <summary>
    /// Item types not listed here leave newMarkCategory at its current value.
    /// </summary>
    private void SetNewMarkCategory()
    {
        switch (infobase.type)
        {
            case EItemType.WeaponAtk:
            case EItemType.SKill:
            case EItemType.WeaponSpeed:
            case EItemType.Inbound:
                newMarkCategory = NewMarkCategory.Ship;
                break;
            case EItemType.Shop:
                newMarkCategory = NewMarkCategory.Shop;
                break;
            case EItemType.Trooper:
                newMarkCategory = NewMarkCategory.Trooper;
                break;
            case EItemType.Star:
                newMarkCategory = NewMarkCategory.Star;
                break;
        }
    }
    /// <summary>
    /// NewMarkOff runs first so onChanged tells parents the item dropped out. If the mark is still
    /// subscribed, SetCondition only refreshes the threshold and does not run an immediate check,
    /// so the badge waits for the next onCheckingNow broadcast.
    /// </summary>
    public void ResetCondition()
    {
        if (activeNewMark)
        {
            NewMarkOff();
        }

        SetCondition();
    }


    private void SetCondition()
    {
        switch (infobase.type)
        {
            case EItemType.WeaponAtk:
                SetCondition_WeaponAtk();
                break;
            case EItemType.WeaponSpeed:
                SetCondition_WeaponSpeed();
                break;
            case EItemType.SKill:
                SetCondition_Skill();
                break;
            case EItemType.Inbound:
                SetCondition_Inbound();
                break;
            case EItemType.Shop:
                SetCondition_Shop();
                break;
            case EItemType.Trooper:
                SetCondition_Trooper();
                break;
            case EItemType.Star:
                SetCondition_Star();
                break;
        }
    }

    /// <summary>
    /// A star qualifies only while its level is 0, that is, before it has been bought.
    /// </summary>
    private void SetCondition_Star()
    {
        int index = infobase.index;
        int starLevel = GameLevel.StarLevel(index);
        var cost = GameCost.Star_BuyCost(index);

        if (starLevel == 0)
        {
            SetCondition_AddEvent(cost);
        }
        else
        {
            SetCondition_RevEvent();
        }

    }

    /// <summary>
    /// A trooper qualifies only while the player does not own it; the threshold is its buy cost.
    /// </summary>
    private void SetCondition_Trooper()
    {
        var buyOrUpgradeCost = GameCost.Cost_Trooper_Buy(infobase.index);
        var hasTrooper = PlayerInfo.Ins.HasTrooper(infobase.index);
        if (hasTrooper == false)
        {
            SetCondition_AddEvent(buyOrUpgradeCost);
        }
        else
        {
            SetCondition_RevEvent();
        }
    }

    /// <summary>
    /// Shop entries always unsubscribe and stay hidden, and OnCheckingNow has no Shop case.
    /// </summary>
    private void SetCondition_Shop()
    {
        SetCondition_RevEvent();
    }
    /// <summary>
    /// Qualifies only while inboundCount is 0; the next inbound stage becomes the threshold
    /// compared with Monster.ins.lastestIndex.
    /// </summary>
    private void SetCondition_Inbound()
    {
        int count = PlayerInfo.Ins.inboundCount;
        int inboundStage = GmCalc.nextInboundStage;
        
        if (count == 0)
        {
            SetCondition_AddEvent(inboundStage);
        }
        else
        {
            SetCondition_RevEvent();
        }
    }
    private void SetCondition_Skill()
    {
        int index = infobase.index;
        var buyCost = GameCost.Skill_BuyCost((InfoSkill)infobase);
        var hasSkill = GmCheck.HasSkill(index);
        if (hasSkill == false)
        {
            SetCondition_AddEvent(buyCost);
        }
        else
        {
            SetCondition_RevEvent();
        }
    }

    /// <summary>
    /// Weapon speed qualifies only at level 1, with the next upgrade cost as the gold threshold.
    /// </summary>
    private void SetCondition_WeaponSpeed()
    {
        int level = GameLevel.SpinnerSpeedLevel();
        if (level == 1)
        {
            var upgradeCost = GameCost.WeaponSpeedUpgradeCost();
            SetCondition_AddEvent(upgradeCost);
        }
        else
        {
            SetCondition_RevEvent();
        }
    }

    /// <summary>
    /// Weapon attack qualifies only at weapon index 1 and level 0.
    /// </summary>
    private void SetCondition_WeaponAtk()
    {
        if (GameLevel.WeaponIndex == 1 && GameLevel.WeaponLevel == 0)
        {
            var upgradeCost = GameCost.WeaponAtkUpgradeCost();

            SetCondition_AddEvent(upgradeCost);
        }
        else
        {
            SetCondition_RevEvent();
        }
    }

    /// <summary>
    /// Hides the object directly without clearing activeNewMark or raising onChanged.
    /// ResetCondition calls NewMarkOff before reaching here.
    /// </summary>
    private void SetCondition_RevEvent()
    {
        if (mActiveUpdaterByManager && NewMarkManager.ins != null)
        {
            NewMarkManager.ins.onCheckingNow -= OnCheckingNow;
        }
        mActiveUpdaterByManager = false;
        this.gameObject.SetActive(false);
    }

    private void SetCondition_AddEvent(int value)
    {
        mValueForNewMark = value;
        SetCoindition_AddEvent();
    }
    private void SetCondition_AddEvent(BigInt money)
    {
        mGoldForNewMark = money;
        SetCoindition_AddEvent();
    }

    /// <summary>
    /// Subscribes only once and checks right away, so the badge matches the current state without
    /// waiting for a broadcast. Later calls only replace the stored threshold.
    /// </summary>
    private void SetCoindition_AddEvent()
    {
        if (mActiveUpdaterByManager == false)
        {
            mActiveUpdaterByManager = true;
            NewMarkManager.ins.onCheckingNow += OnCheckingNow;

            OnCheckingNow();
        }
    }

    /// <summary>
    /// Routes to the comparison that matches the threshold stored for this type; Shop falls through
    /// and nothing happens.
    /// </summary>
    private void OnCheckingNow()
    {
        switch (infobase.type)
        {
            case EItemType.WeaponAtk:
            case EItemType.SKill:
            case EItemType.WeaponSpeed:
            case EItemType.Trooper:
                OnCheckingNow_PlayerGold();
                break;
            case EItemType.Inbound:
                OnCheckingNow_Inbound();
                break;
            case EItemType.Star:
                OnCheckingNow_Star();
                break;
        }
    }

    private void OnCheckingNow_Star()
    {
        // Star is cast to int before the comparison. For example, 5 stars against a cost of 5
        // turns the badge on.
        if ((int)PlayerInfo.Ins.Star >= mValueForNewMark)
        {
            NewMarkOn();
        }
        else
        {
            NewMarkOff();
        }
    }

    private void OnCheckingNow_Inbound()
    {
        // Inclusive comparison: with a threshold of 30, a lastestIndex of 30 already shows the
        // badge.
        if (Monster.ins.lastestIndex >= mValueForNewMark)
        {
            NewMarkOn();
        }
        else
        {
            NewMarkOff();
        }
    }

    private void OnCheckingNow_PlayerGold()
    {
        if (PlayerInfo.Ins.Gold >= mGoldForNewMark)
        {
            NewMarkOn();
        }
        else
        {
            NewMarkOff();
        }
    }

    private void NewMarkOn()
    {
        if (activeNewMark == false)
        {
            activeNewMark = true;
            this.gameObject.SetActive(true);

            if (onChanged != null)
            {
                onChanged(this);
            }
        }
    }

    private void NewMarkOff()
    {
        if (activeNewMark == true)
        {
            activeNewMark = false;
            this.gameObject.SetActive(false);

            if (onChanged != null)
            {
                onChanged(this);
            }
        }
    }

    /// <summary>
    /// Removes every subscriber of the shared event, including all ItemNewMarkParent handlers.
    /// </summary>
    public static void CleanEvent()
    {
        onChanged = null;
    }
}
