/*
 * One shop row bound by index to a DicSpecialShop entry. UpdateDisplay clears the lock overlay,
 * sets the icon sprite, and shows the store's localized price for the entry's product id; a click
 * forwards the index to UiSpecialShop.Buy.
 */
using UnityEngine;

public class UiSpecialShopItem : MonoBehaviour
{
    GameObject goLock;
    UISprite stIcon;
    UILabel lbTitle;
    UILabel lbCost;

    public int index;

    void Awake()
    {
        // These child paths must exist under the row, or Find returns null and Awake throws.
        goLock = transform.Find("Lock").gameObject;
        stIcon = transform.Find("icon").GetComponent<UISprite>();
        lbCost = transform.Find("Cost/cost").GetComponent<UILabel>();
    }

    public void UpdateDisplay()
    {
        InfoSepcialShop infoSpecialShop = DicSpecialShop.Data(index);

        Update_Lock();
        Udpate_Icon(infoSpecialShop);
        Update_Cost(infoSpecialShop);
    }

    void Update_Cost(InfoSepcialShop infoSpecialShop)
    {
        lbCost.text = PUnityInApp.ins.GetLocalizedPurchasePriceString(infoSpecialShop.ProductId);
    }

    void Update_Lock()
    {
        goLock.SetActive(false);
        stIcon.color = Color.white;
    }

    void Udpate_Icon(InfoSepcialShop infoSpecialShop)
    {
        stIcon.spriteName = infoSpecialShop.iconName;
        stIcon.MakePixelPerfect();
    }

    public void BtnClick()
    {
        PUi.ins.PlayAudioClick();

        UiSpecialShop.ins.Buy(index);
    }
}
