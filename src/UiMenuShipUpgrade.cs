/*
 * Drives a two-tab upgrade panel that lists ship and spinner upgrades and lets the player equip or
 * buy one. Init builds one row per upgrade from the data tables, keyed by data key, and it builds
 * each list only once. BringIn and Selected call BringInPanel, which shows the tab in
 * lastSelectedType, positions its scroll bar the first time that tab opens, and refreshes the rows
 * of that tab. Clicks come back through HitItemShipUpgrade and HitItemSpinnerUpgrade, which
 * change, or buy and equip, and then refresh the rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UiMenuShipUpgrade : MonoBehaviour, PAwake, PGroupEvent {
    public static UiMenuShipUpgrade ins { get; private set; }

    public GameObject resItemUpgrade;

    [Header("Ship")]
    public GameObject goShip;

    public UIGrid gridShipUpgrade;
    public UIScrollBar scrollBar_shipUpgrade;

    [Header("Spinner")]
    public GameObject goSpinner;

    public UIGrid gridSpinnerUpgrade;
    public UIScrollBar scrollBar_spinnerUpgrade;

    /// <summary>
    /// Decides which tab BringInPanel shows; it starts on Ship and keeps the last choice while the
    /// panel is hidden.
    /// </summary>
    public Category lastSelectedType = Category.Ship;

    /// <summary>
    /// One-shot flags, so the scroll bar jumps to the equipped item only on the first showing of
    /// each tab during this object's life.
    /// </summary>
    bool mFirstOpenShipUpgrade = true;
    bool mFirstOpenSpinnerUpgrade = true;

    public void PAwake() {
        ins = this;
        // Starts hidden, so BringIn's SetActive(true) is what shows the panel.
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
        // Activation comes first because the scroll routines are started with StartCoroutine on
        // this component.
        BringInPanel();
    }

    private void BringInPanel() {
        // Each case turns on its own tab and turns off the other, so only one grid is visible at a
        // time.
        switch (lastSelectedType) {
            case Category.Ship:
                goShip.SetActive(true);
                goSpinner.SetActive(false);
                SetScrollPosition_Ship();
                break;

            case Category.Spinner:
                goSpinner.SetActive(true);
                goShip.SetActive(false);
                SetScrollPosition_Spinner();
                break;
        }
        // Runs on every showing, so the row displays catch up with any change made while the panel
        // was closed.
        UpdateItems();
    }

    public void DissMiss() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Rows keyed by the upgrade's data key; HitItem* and UpdateItems reach rows only through
    /// these.
    /// </summary>
    Dictionary<int, UiItemUpgrade> mDicShipUpgradeItems = new Dictionary<int, UiItemUpgrade>();
    Dictionary<int, UiItemUpgrade> mDicSpinnerUpgradeItems = new Dictionary<int, UiItemUpgrade>();

    public void Init(GameObject item, Category category) {
        Selected(item, category);
    }

    public void Selected(GameObject item, Category category) {
        // Reselecting the open tab does nothing, so BringInPanel (and its refresh) runs only on a
        // real switch.
        if (lastSelectedType == category)
            return;

        lastSelectedType = category;

        BringInPanel();
    }

    /// <summary>
    /// Refreshes only the rows of the visible tab; the hidden tab catches up when Selected or
    /// BringIn shows it.
    /// </summary>
    private void UpdateItems() {
        switch (lastSelectedType) {
            case Category.Ship:
                foreach (var item in mDicShipUpgradeItems) {
                    item.Value.UpdateDisplay();
                }
                break;
            case Category.Spinner:
                foreach (var item in mDicSpinnerUpgradeItems) {
                    item.Value.UpdateDisplay();
                }
                break;
            default:
                break;
        }
    }

    public void Init() {
        HideResourceItem();

        MakeShipItems();
        MakeSpinnerItems();
    }

    private void HideResourceItem() {
        // Moves the template row out of any grid and hides it, so it is only cloned and never
        // shown as a row.
        resItemUpgrade.transform.SetParent(transform);
        resItemUpgrade.SetActive(false);
    }

    private void MakeShipItems() {
        // Guards against building duplicate rows; Dictionary.Add would throw on a repeated key.
        if (mDicShipUpgradeItems.Count > 0)
            return;

        foreach (var item in DicShipUpgrade.dicData) {
            // Upgrades flagged not visible get no row, so row order here can differ from the full
            // table.
            if (!item.Value.visible)
                continue;

            GameObject newObj = Instantiate(resItemUpgrade, gridShipUpgrade.transform);
            newObj.SetActive(true);
            UiItemUpgrade ui = newObj.GetComponent<UiItemUpgrade>();
            ui.category = Category.Ship;
            ui.SetIndex(item.Key);

            mDicShipUpgradeItems.Add(item.Key, ui);

            // Zero-padded names (key 3 becomes "03") compare as text in key order for keys up to
            // 99.
            newObj.name = item.Key.ToString("00");
        }

        gridShipUpgrade.Reposition();
    }

    private void MakeSpinnerItems() {
        // Unlike the ship list, every spinner entry gets a row, and Reposition below runs even
        // when the rows already exist.
        if (mDicSpinnerUpgradeItems.Count == 0) {
            foreach (var item in DicSpinnerUpgrade.dicData) {
                GameObject newObj = Instantiate(resItemUpgrade, gridSpinnerUpgrade.transform);
                newObj.SetActive(true);
                UiItemUpgrade ui = newObj.GetComponent<UiItemUpgrade>();
                ui.category = Category.Spinner;
                ui.SetIndex(item.Key);

                mDicSpinnerUpgradeItems.Add(item.Key, ui);

                newObj.name = item.Key.ToString("00");
            }
        }

        gridSpinnerUpgrade.Reposition();
    }

    //Ship
    public void HitItemShipUpgrade(int index) {
        // Clicking the equipped ship does nothing.
        if (PlayerInfo.Ins.shipIndex == index)
            return;

        // An owned ship is just equipped; only an unowned one goes through the purchase.
        if (GmCheck.HasShip(index)) {
            GameCore.ChangeShip(index);
            UpdateItems();
            return;
        }

        ResultBox result = GameCore.BuyShipAndEquip(index);

        if (result.isSuccess) {
            UpdateItems();
        } else {
            // On failure the row displays are left as they were and the result's message is shown
            // with a single button.
            UiMsg.ins.BringIn(result.msg, null, EMessageType.JustYes);
        }
    }

    //Spinner
    public void HitItemSpinnerUpgrade(int index) {
        // Same flow as the ship handler: equipped does nothing, owned is equipped, otherwise buy
        // and equip.
        if (PlayerInfo.Ins.spinnerIndex == index)
            return;

        if (GmCheck.HasSpinner(index)) {
            GameCore.ChangeSpinner(index);
            UpdateItems();
            return;
        }

        ResultBox result = GameCore.BuySpinnerAndEquip(index);

        if (result.isSuccess) {
            UpdateItems();
        } else {
            UiMsg.ins.BringIn(result.msg, null, EMessageType.JustYes);
        }
    }

    public void SetScrollPosition_Ship() {
        if (mFirstOpenShipUpgrade) {
            mFirstOpenShipUpgrade = false;

            // Marks the tab done before the routine runs, so opening again in the same frame
            // starts no second routine.
            StartCoroutine(SetScrollPosition_Ship_Routine());
        }
    }

    public void SetScrollPosition_Spinner() {
        if (mFirstOpenSpinnerUpgrade) {
            mFirstOpenSpinnerUpgrade = false;

            StartCoroutine(SetScrollPosition_Spinner_Routine());
        }
    }

    IEnumerator SetScrollPosition_Ship_Routine() {
        // Waits one frame, so the value is set on the frame after the tab was activated and its
        // rows placed.
        yield return null;

        // set position
        float pos = new List<int>(mDicShipUpgradeItems.Keys).IndexOf(PlayerInfo.Ins.shipIndex) + 1;
        float minPos = 1;
        float maxPos = mDicShipUpgradeItems.Count;

        // Maps row positions starting at 1 onto 0..1; with 10 rows and the 4th equipped,
        // (4-1)/(10-1) gives about 0.33. A list with one row divides by zero.
        if (minPos > 0) {
            maxPos -= minPos;
            pos -= minPos;
            minPos = 0;
        }

        scrollBar_shipUpgrade.value = pos / maxPos;
    }

    IEnumerator SetScrollPosition_Spinner_Routine() {
        yield return null;

        // set position
        float pos = PlayerInfo.Ins.spinnerIndex;
        float minPos = 1;
        float maxPos = DicSpinnerUpgrade.dicData.Count;

        if (minPos > 0) {
            maxPos -= minPos;
            pos -= minPos;
            minPos = 0;
        }

        scrollBar_spinnerUpgrade.value = pos / maxPos;
    }
}
