/*
 * Holds the menu buttons and shows or hides each one separately. UnSelectAll passes through to
 * btnSelector. Init initializes every ItemNewMarkParent beneath this object.
 */
using UnityEngine;

public class UiMenuBtns : MonoBehaviour, PAwake
{
    public static UiMenuBtns ins { get; private set; }

    public PBtnGroupSelector btnSelector;
    public GameObject btnFighter;
    public GameObject btnTrooper;
    public GameObject btnStar;
    public GameObject btnShop;
    public GameObject btnShipUpgrade;

    public GameObject btnFly;

    public void PAwake()
    {
        ins = this;
    }

    public void Init()
    {
        // Passing true includes inactive children, so marks on hidden buttons are initialized as
        // well.
        ItemNewMarkParent[] items = transform.GetComponentsInChildren<ItemNewMarkParent>(true);
        foreach (ItemNewMarkParent each in items)
        {
            each.Init();
        }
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

    /// <summary>
    /// UiMenu calls this when the menu is closed with the back key.
    /// </summary>
    public void UnSelectAll()
    {
        btnSelector.UnSelectAll();
    }

    public void ShowFighter()
    {
        btnFighter.SetActive(true);
    }

    public void ShowTrooper()
    {
        btnTrooper.SetActive(true);
    }

    public void ShowShop()
    {
        btnShop.SetActive(true);
    }

    public void ShowUpgrade()
    {
        btnShipUpgrade.SetActive(true);
    }

    public void ShowFly()
    {
        btnFly.SetActive(true);
    }

    public void ShowStar()
    {
        btnStar.SetActive(true);
    }



    public void HideFighter()
    {
        btnFighter.SetActive(false);
    }

    public void HideTrooper()
    {
        btnTrooper.SetActive(false);
    }

    public void HideStar()
    {
        btnStar.SetActive(false);
    }

    public void HideShop()
    {
        btnShop.SetActive(false);
    }

    public void HideUpgrade()
    {
        btnShipUpgrade.SetActive(false);
    }

    public void HideFly()
    {
        btnFly.SetActive(false);
    }
}
