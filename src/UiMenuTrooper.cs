/*
 * Builds the trooper list step by step, so it shows the owned troopers plus the next one to buy.
 * It also handles buying and upgrading from those rows. Rows are created once from the trooper
 * table, stopping at the first trooper the player lacks, and each successful purchase appends the
 * following trooper. While the panel is open, a coroutine refreshes each row's upgrade state twice
 * a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiMenuTrooper : MonoBehaviour, PAwake {
    public static UiMenuTrooper ins { get; private set; }
    public System.Action onBringIn;
    public UIGrid itemGrid;
    public UIPanel panelScroll;
    /// <summary>
    /// A marker position; a newly added row below it makes the list scroll to its end.
    /// </summary>
    public Transform tnLimit;
    /// <summary>
    /// Row awaiting a buy or upgrade result; it is cleared after a success.
    /// </summary>
    ScrollItemUpgrade mUpgradeItem;
    List<ScrollItemUpgrade> mListItems = new List<ScrollItemUpgrade>();

    #region Init
    public void PAwake() {
        ins = this;
        gameObject.SetActive(false);
    }

    public void PStart() {}

    private void OnDestroy() {
        if (ins == this) {
            ins = null;
        }
    }

    public void BringIn() {
        gameObject.SetActive(true);
        UpdateList();
        UpdateDisplay();
        PUtil.Toss(onBringIn);
        // Coroutines stop when the object is deactivated, so each opening restarts this polling
        // loop and DissMiss ends it.
        StartCoroutine(CheckUpgradeAbleRoutine());
    }

    public void DissMiss() {
        gameObject.SetActive(false);
    }

    public void Init() {
        UpdateList();
    }
    #endregion
    #region Position
    void ScrollToLast() {
        StartCoroutine(ScrollToLastRoutine());
    }

    IEnumerator ScrollToLastRoutine() {
        // Waits for the end of the frame, after the grid has been repositioned, before measuring
        // the sizes.
        yield return new WaitForEndOfFrame();

        float viewSize = panelScroll.GetViewSize().y;
        float fullsize = itemGrid.cellHeight * mListItems.Count;

        Vector3 pos = panelScroll.transform.localPosition;
        // Target offset is the total row height minus the visible height; 10 rows of 100 in a 600
        // view give 400.
        pos.y = fullsize - viewSize;

        SpringPanel sp = panelScroll.GetComponent<SpringPanel>();
        // Reuses an existing SpringPanel by retargeting it, and otherwise starts one with strength
        // 8.
        if (sp != null) {
            sp.target = pos;
            sp.enabled = true;
        } else {
            SpringPanel.Begin(panelScroll.gameObject, pos, 8.0f);
        }
    }
    #endregion

    private void UpdateList() {
        if (mListItems.Count > 0)
            return;
        MakeTrooper();
        itemGrid.Reposition();
    }

    private void MakeTrooper() {
        // Adds rows in table order, up to and including the first unowned trooper; owning the
        // first three entries gives four rows.
        foreach (var item in DicTrooper.dicData) {
            bool isLast = false;
            if (!PlayerInfo.Ins.HasTrooper(item.Key)) {
                isLast = true;
            }
            MakeTrooperItem(item.Value);
            if (isLast)
                break;
        }
    }

    private void AddNextTrooper(int index) {
        // After a purchase the next trooper by index is appended, unless the bought one was the
        // last index.
        int nextIndex = index + 1;
        if (nextIndex <= DicTrooper.MaxIndex) {
            ScrollItemUpgrade item = MakeTrooperItem(DicTrooper.Data(nextIndex));
            item.UpdateDisplay();
            itemGrid.Reposition();
            // Compares world positions, so the list scrolls only when the new row lands below the
            // limit marker.
            if (item.transform.position.y < tnLimit.position.y) {
                ScrollToLast();
            }
        }
    }

    private ScrollItemUpgrade MakeTrooperItem(InfoTrooper info) {
        GameObject newObj = PUtil.InstanceGameObject(UiMenu.ins.resItem, itemGrid.transform);
        newObj.SetActive(true);

        ScrollItemUpgrade ui = newObj.GetComponent<ScrollItemUpgrade>();
        ui.Init(info);

        mListItems.Add(ui);

        return ui;
    }

    public void UpdateDisplay() {
        foreach (var item in mListItems) {
            item.UpdateDisplay();
        }
    }

    public void UpdateDisplay_Btns() {
        foreach (var item in mListItems) {
            item.UpdateDisplay_Btn();
        }
    }

    // Checker

    IEnumerator CheckUpgradeAbleRoutine() {
        while(true) {
            UpdateDisplayUpgradeState();
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void UpdateDisplayUpgradeState() {
        foreach (var item in mListItems) {
            item.DisplayUpgradeState();
        }
    }

    // Buy or Upgrade Trooper
    public void BuyOrUpgrade(ScrollItemUpgrade item) {
        mUpgradeItem = item;

        // An unowned trooper is bought; an owned one is upgraded by the menu's shared upgradeCount
        // levels.
        if (!PlayerInfo.Ins.HasTrooper(mUpgradeItem.infoBase.index)) {
            //구매
            GameCore.ins.BuyTrooper(mUpgradeItem.infoBase.index, OnResultBuy);
        } else {
            //업그레이드
            GameCore.ins.UpgradeTrooper(mUpgradeItem.infoBase.index, UiMenu.ins.upgradeCount, OnResultUpgrade);
        }
    }

    private void OnResultBuy(ResultBox rbox) {
        if (rbox.isSuccess) {
            // The next trooper row is appended before this row refreshes, so the new entry appears
            // in the same step.
            AddNextTrooper(mUpgradeItem.infoBase.index);
            mUpgradeItem.UpdateDisplay();
            mUpgradeItem.ReCalNewMark();
            mUpgradeItem = null;
            UpdateDisplayUpgradeState();
        }
    }

    private void OnResultUpgrade(ResultBox rbox) {
        if (rbox.isSuccess) {
            mUpgradeItem.UpdateDisplay();
            mUpgradeItem = null;
            // An upgrade changes costs and stats, so all rows and their buttons are refreshed, not
            // just the clicked one.
            UpdateDisplay();
            UpdateDisplay_Btns();
            UpdateDisplayUpgradeState();
        }
    }

    public ScrollItemUpgrade GetTrooperBtn(int index) {
        // Returns the first row with that data index, or null when the trooper has no row yet.
        foreach (var item in mListItems) {
            if (item.infoBase.index == index)
                return item;
        }

        return null;
    }
}
