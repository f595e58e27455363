/*
 * The fighter upgrade list. Rows are cloned from UiMenu.resItem into the grid just once: weapon
 * attack, weapon speed, every fighter skill, then inbound. BringIn activates the panel, builds the
 * list if it is empty, refreshes every row, invokes onBringIn and starts polling every row's
 * upgrade state every 0.5 seconds. BuyOrUpgrade sends the chosen row to GameCore with UiMenu's
 * purchase count. On success, the callback refreshes that row and adds a new skill to UiSkill. The
 * lock, unlock and lookup methods pick rows by item type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiMenuFighter : MonoBehaviour, PAwake
{
    public static UiMenuFighter ins { get; private set; }

    /// <summary>
    /// Invoked through PUtil.Toss each time the panel is brought in.
    /// </summary>
    public System.Action onBringIn;

    public UIGrid itemGrid;
    /// <summary>
    /// The row whose purchase is pending. It is set in BuyOrUpgrade and cleared only on success.
    /// </summary>
    private ScrollItemUpgrade mUpgradeItem;
    public UIScrollView uiScrollView;
    public UIScrollBar scrollbar;

    private List<ScrollItemUpgrade> mListItems = new List<ScrollItemUpgrade>();

    public void PAwake()
    {
        ins = this;
        gameObject.SetActive(false);
    }

    public void PStart()
    {
    }

    void OnDestroy()
    {
        if (ins == this)
        {
            ins = null;
        }
    }

    public void BringIn()
    {
        gameObject.SetActive(true);

        UpdateList();
        UpdateDisplay();

        PUtil.Toss(onBringIn);

        // Unity stops this coroutine when DissMiss deactivates the object, and each BringIn starts
        // a fresh one.
        StartCoroutine(CheckUpgradeAbleRoutine());
    }

    public void DissMiss()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The empty-list guard makes both Init and BringIn build at most once. The order of the Make
    /// calls fixes the row order that Reposition lays out.
    /// </summary>
    private void UpdateList()
    {
        if (mListItems.Count > 0)
            return;
        
        MakeWeaponAtkItem();
        MakeWeaponSpeedItem();
        MakeSkillItem();
        MakeInboundItem();

        itemGrid.Reposition();
    }

    // 스킬
    private void MakeSkillItem()
    {
        foreach (KeyValuePair<int, InfoSkill> pair in DicSkill.dicData)
        {
            // Only skills whose Category equals "fighter" exactly are listed, in the dictionary's
            // enumeration order.
            if (pair.Value.Category.Equals("fighter"))
            {
                GameObject go = PUtil.InstanceGameObject(UiMenu.ins.resItem, itemGrid.transform);
                go.SetActive(true);

                ScrollItemUpgrade item = go.GetComponent<ScrollItemUpgrade>();
                item.Init(pair.Value);

                mListItems.Add(item);
            }
        }
    }

    private void MakeInboundItem()
    {
        GameObject go = PUtil.InstanceGameObject(UiMenu.ins.resItem, itemGrid.transform);
        go.SetActive(true);

        ScrollItemUpgrade item = go.GetComponent<ScrollItemUpgrade>();
        // The inbound row always uses record 1.
        item.Init(DicInbound.Data(1));

        mListItems.Add(item);
    }


    // 딱지당 데미지
    private void MakeWeaponAtkItem()
    {
        GameObject go = PUtil.InstanceGameObject(UiMenu.ins.resItem, itemGrid.transform);
        go.SetActive(true);

        ScrollItemUpgrade item = go.GetComponent<ScrollItemUpgrade>();
        // The record is chosen from the ship's attack index at the moment the list is built.
        item.Init(DicSpinAtk.Data(Ship.ins.spinAtkIndex));

        mListItems.Add(item);
    }

    // 팽이당 회전수
    private void MakeWeaponSpeedItem()
    {
        GameObject go = PUtil.InstanceGameObject(UiMenu.ins.resItem, itemGrid.transform);
        go.SetActive(true);

        ScrollItemUpgrade item = go.GetComponent<ScrollItemUpgrade>();
        item.Init(DicSpinSpeed.Data(PlayerInfo.Ins.spinSpeedIndex));

        mListItems.Add(item);
    }


    // ------------- MODIFY DISPLAY ------------

    public void Init()
    {
        UpdateList();
    }

    public void UpdateDisplay()
	{
		foreach (ScrollItemUpgrade item in mListItems)
		{	
			item.UpdateDisplay();
		}
	}

	public void UpdateDisplay_Btns()
	{
		foreach (ScrollItemUpgrade item in mListItems)
		{	
            item.UpdateDisplay_Btn();
		}
	}

	/// <summary>
	/// Loops until the object is deactivated, refreshing the state of every row every half second.
	/// </summary>
	private IEnumerator CheckUpgradeAbleRoutine()
	{
		while (true)
		{
            UpdateDisplayUpgradeState();
			yield return new WaitForSeconds(0.5f);
		}
	}

	private void UpdateDisplayUpgradeState()
	{		
		foreach (ScrollItemUpgrade item in mListItems)
		{
			item.DisplayUpgradeState();
		}
	}

	public void BuyOrUpgrade(ScrollItemUpgrade item)
	{
		mUpgradeItem = item;
		// The result arrives in OnResultUpgrade, which relies on mUpgradeItem still pointing to
		// this row.
		GameCore.ins.BuyOrUpgrade(mUpgradeItem.infoBase, UiMenu.ins.upgradeCount, OnResultUpgrade);
	}

	/// <summary>
	/// On success, a skill not yet shown in UiSkill is added with its next available time. The row
	/// and its new mark are then refreshed, and every row's state is re-evaluated immediately
	/// rather than at the next poll. On failure nothing changes.
	/// </summary>
	private void OnResultUpgrade(ResultBox rbox)
	{
		if (rbox.isSuccess)
		{
			// skill 이면,
			// 스킬 스크롤 뷰에 추가한다.

			if (mUpgradeItem.infoBase.type == EItemType.SKill)
			{
				int skill_index = mUpgradeItem.infoBase.index;
				if (!UiSkill.Ins.HasUiItem(skill_index))
				{
					UiSkill.Ins.AddSkill(skill_index, GameTime.SkillNextAbleTime(skill_index));
				}
			}

			mUpgradeItem.UpdateDisplay();
			mUpgradeItem.ReCalNewMark();
			mUpgradeItem = null;

			UpdateDisplayUpgradeState();
		}
		else
		{
		}
	}

    public void UnLockAll()
    {
        foreach (ScrollItemUpgrade item in mListItems)
        {
            item.UnLock();
        }
    }

    public void LockAll()
    {
        foreach (ScrollItemUpgrade item in mListItems)
        {
            item.Lock();
        }
    }

    public void UnLockWeapon()
    {
        foreach (ScrollItemUpgrade item in mListItems)
        {
            if (item.infoBase.type == EItemType.WeaponAtk)
            {
                item.UnLock();
            }
        }
    }

    public void UnLockBombing()
    {
        foreach (ScrollItemUpgrade item in mListItems)
        {
            // The bombing row is the skill whose index equals Const.INDEX_SKILL_BOMB.
            if (item.infoBase.type == EItemType.SKill && item.infoBase.index == Const.INDEX_SKILL_BOMB)
            {
                item.UnLock();
            }
        }
    }

    public void UnLockWeaponSpeed()
    {
        foreach (ScrollItemUpgrade item in mListItems)
        {
            if (item.infoBase.type == EItemType.WeaponSpeed)
            {
                item.UnLock();
            }
        }
    }

    public void LockInbound()
    {
        foreach (ScrollItemUpgrade item in mListItems)
        {
            if (item.infoBase.type == EItemType.Inbound)
            {
                item.Lock();
            }
        }
    }

    public void UnLockInbound()
    {
        foreach (ScrollItemUpgrade item in mListItems)
        {
            if (item.infoBase.type == EItemType.Inbound)
            {
                item.UnLock();
            }
        }
    }

    /// <summary>
    /// Returns the button background of the first weapon attack row, or null if none exists.
    /// </summary>
    public GameObject WeaponItemBtn()
    {
        foreach (ScrollItemUpgrade item in mListItems)
        {
            if (item.infoBase.type == EItemType.WeaponAtk)
            {
                return item.goBtnBG;
            }
        }

        return null;
    }

    public ScrollItemUpgrade GetWeaponSpeedItem()
    {
        foreach (ScrollItemUpgrade item in mListItems)
        {
            if (item.infoBase.type == EItemType.WeaponSpeed)
            {
                return item;
            }
        }

        return null;
    }

    public void LockScroll(bool v)
    {
        // Passing true disables the scroll view component, which stops dragging.
        uiScrollView.enabled = !v;
    }

    public ScrollItemUpgrade GetSkillItem(int index)
    {
        foreach (ScrollItemUpgrade item in mListItems)
        {
            if (item.infoBase.type == EItemType.SKill && item.infoBase.index == index)
            {
                return item;
            }
        }

        return null;
    }

    public ScrollItemUpgrade InboundMenuItem()
    {
        foreach (ScrollItemUpgrade item in mListItems)
        {
            if (item.infoBase.type == EItemType.Inbound)
            {
                return item;
            }
        }

        return null;
    }

    public void ScrollToBombing()
    {
        // Setting 0 moves to one end of the scrollbar and 1 to the other.
        scrollbar.value = 0;
    }

    public void ScrollToInbound()
    {
        scrollbar.value = 1;
    }

    private IEnumerator ScrollRoutine(float v)
    {
        yield return null;
        scrollbar.value = v;
    }
}
