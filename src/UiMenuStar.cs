/*
 * Shows the star skill list and buys or upgrades a star when its row is clicked. The rows are
 * built once from the star table. BringIn refreshes them and then invokes the onBringIn hook. The
 * clicked row is held in mProcessingItem until the GameCore result returns, and that callback
 * refreshes the row, its new-mark and every row's upgrade state.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiMenuStar : MonoBehaviour, PAwake {
    public static UiMenuStar ins { get; private set; }

    public UIGrid itemGrid;

    /// <summary>
    /// Hook invoked each time the panel is shown, after the rows are refreshed.
    /// </summary>
    public System.Action onBringIn;
    /// <summary>
    /// Holds the row awaiting a GameCore result; it is cleared after a success.
    /// </summary>
    ScrollItemUpgrade mProcessingItem;

    List<ScrollItemUpgrade> mListItems = new List<ScrollItemUpgrade>();

    public void PAwake() {
        ins = this;
        gameObject.SetActive(false);
    }

    public void PStart() {
    }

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
    }

    public void DissMiss() {
        gameObject.SetActive(false);
    }

    public void Init() {
        UpdateList();
    }

    private void UpdateList() {
        // The list is built only once, so later openings only refresh the rows.
        if (mListItems.Count > 0)
            return;

        MakeStarItem();

        itemGrid.Reposition();
    }

    private void MakeStarItem() {

        foreach (var item in DicStar.dicData) {
            GameObject newObj = PUtil.InstanceGameObject(UiMenu.ins.resItem, itemGrid.transform);
            newObj.SetActive(true);

            ScrollItemUpgrade ui = newObj.GetComponent<ScrollItemUpgrade>();
            ui.Init(item.Value);

            mListItems.Add(ui);
        }
    }

    private void UpdateDisplay() {
        foreach (var item in mListItems) {
            item.UpdateDisplay();
        }
    }

    private void UpdateDisplayUpgradeState() {
        foreach (var item in mListItems) {
            item.DisplayUpgradeState();
        }
    }

    public void BuyOrUpgradeSkill(ScrollItemUpgrade item) {
        mProcessingItem = item;
        // Ownership picks the path: an unowned star is bought, an owned one is upgraded.
        if (!StarManager.ins.HasSkill(item.infoBase.index)) {
            GameCore.ins.Star_Buy(mProcessingItem.infoBase.index, OnResultBuyStar);
        } else {
            //업그레이드
            GameCore.ins.Star_Upgrade(mProcessingItem.infoBase.index, OnResultUpgradeStar);
        }
    }

    private void OnResultBuyStar(ResultBox rbox) {
        if (rbox.isSuccess) {
            mProcessingItem.UpdateDisplay();
            mProcessingItem.ReCalNewMark();
            mProcessingItem = null;
            // A change to one star can change whether others are affordable, so every row's
            // upgrade state is refreshed.
            UpdateDisplayUpgradeState();
        } else {
        }
    }

    private void OnResultUpgradeStar(ResultBox rbox) {
        if (rbox.isSuccess) {
            mProcessingItem.UpdateDisplay();
            mProcessingItem.ReCalNewMark();
            mProcessingItem = null;
            UpdateDisplayUpgradeState();
        } else {
        }
    }
}
