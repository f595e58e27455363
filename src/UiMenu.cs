/*
 * The container for the menu panels and the currency displays. PAwake corrects the vertical
 * position, records the hidden local position, sets the purchase count to 1 and hides the object.
 * BrinIn opens a child menu by name. On the first open it activates the container, shows the
 * currency displays and registers the back key. When switching, it closes the previous child. It
 * then opens the requested child and refreshes the money labels. The purchase count cycles 1, 10,
 * 100 and is read by child menus through upgradeCount.
 */
using UnityEngine;

public class UiMenu : MonoBehaviour, PAwake {
    public static UiMenu ins { get; private set; }

    private Vector3 mOutPos;
    /// <summary>
    /// The purchase multiplier; after PAwake it is always 1, 10 or 100.
    /// </summary>
    private int mUpgradeCount;
    /// <summary>
    /// Null until the first BrinIn. It holds the same name strings that the switches below compare
    /// against.
    /// </summary>
    private string mSelectedMenu;

    public Transform tnCloser;

    public UILabel lbUpgradeCount;
    public Animator animMode;

    public ToggleGameObject toggleMoney;
    public UILabel lbStar;
    public UILabel lbJewl;

    public UiGoldDisplay goldDisplay;
    public UiGoldDisplay starDisplay;
    public UiGoldDisplay jewelDisplay;
    public UiGoldDisplay pieceDisplay;

    public int upgradeCount
    {
        get
        {
            return mUpgradeCount;
        }
    }

    // ------------- INTERFACE ------------

    public void PAwake()
    {
        ins = this;
        
        InitScrollItem();
        
        // 맨 왼쪽에 잉여의 여백을 남기기 위해, UIScrollView 의 rect 보다 1/2 넓게 설정 했다.
        // 그 여백 때문에 mOutPos 의 위치가 센터를 벗어난다.
        // 해상도를 변경하면, 여백의 위치가 센터를 벗어나기 때문에, 이 부분을 보정 시켜준다.
        Vector3 vacancy = PUi.GameWorldToUiWorld(PLocation.GetLocation(LocationEnum.UpgradeScrollOut).position);
        // Only the y coordinate comes from the location; x and z keep their current values.
        vacancy.x = transform.position.x;
        vacancy.z = transform.position.z;

        transform.position = vacancy;

        // The anchors are refreshed after the move so child widgets follow the new position before
        // mOutPos is captured.
        UIRect[] rects = transform.GetComponentsInChildren<UIRect>();
        foreach (UIRect eachRect in rects)
        {
            eachRect.UpdateAnchors();
        }

        // Restored each time the container is opened from the inactive state.
        mOutPos = transform.localPosition;
        mUpgradeCount = 1;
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

    public void Init () {
		UiMenuFighter.ins.Init();
		UiMenuTrooper.ins.Init();
        UiMenuStar.ins.Init();
        UiMenuShop.ins.Init();
		UiMenuShipUpgrade.ins.Init();
    }

    /// <summary>
    /// Calling this with the menu already selected skips CloseMenu but still runs OpenMenu and
    /// UpdateMoney again.
    /// </summary>
    public void BrinIn (string menu) {

        UpdateLanguage();

        PUi.ins.PlayAudioUiOpen();

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            transform.localPosition = mOutPos;

            goldDisplay.BringIn();
            starDisplay.BringIn();
            jewelDisplay.BringIn();
            pieceDisplay.BringIn();

            // Registered only on the inactive-to-active transition, matching the single removal in
            // DissMiss.
            PBackKey.ins.AddOnClose(DissMissByBackey);
        }

        if (mSelectedMenu != menu)
        {
            if(!string.IsNullOrEmpty(mSelectedMenu))
            {
                CloseMenu(mSelectedMenu);
            }
            mSelectedMenu = menu;
        }

        OpenMenu(mSelectedMenu);

        UpdateMoney();
	}

    private void OpenMenu(string menu)
    {
        switch (menu)
        {
            case "MenuFighter":
                ShowModeMultiSelect();
                UiMenuFighter.ins.BringIn();
                break;
            case "MenuUnit":
                ShowModeMultiSelect();
                UiMenuTrooper.ins.BringIn();
                break;
            case "MenuStar":
                ShowModeMultiSelect();
                UiMenuStar.ins.BringIn();
                break;
            case "MenuShop":
                ShowModeMultiSelect();
                UiMenuShop.ins.BringIn();
                break;
            case "MenuShipUpgrade":
                ShowModeUpgrade();
                UiMenuShipUpgrade.ins.BringIn();
                break;
            default:
                // An unknown menu name shows a message box instead of a panel.
                UiMsg.ins.BringIn("미구현", null, EMessageType.JustYes);
                break;
        }
    }

    /// <summary>
    /// Only the fighter and unit menus have a button refresh; other selections do nothing here.
    /// </summary>
    private void UpdateChildMenuBtns()
    {
        switch (mSelectedMenu)
        {
            case "MenuFighter":
                UiMenuFighter.ins.UpdateDisplay_Btns();
                break;
            case "MenuUnit":
                UiMenuTrooper.ins.UpdateDisplay_Btns();
                break;
            default:
                break;
        }
    }

    private void UpdateChildMenu()
    {
        switch (mSelectedMenu)
        {
            case "MenuFighter":
                UiMenuFighter.ins.UpdateDisplay();
                break;
            case "MenuUnit":
                UiMenuTrooper.ins.UpdateDisplay();
                break;
            default:
                break;
        }
    }

    private void CloseMenu(string menu)
    {
        switch (menu)
        {
            case "MenuFighter":
                UiMenuFighter.ins.DissMiss();
                break;
            case "MenuUnit":
                UiMenuTrooper.ins.DissMiss();
                break;
            case "MenuStar":
                UiMenuStar.ins.DissMiss();
                break;
            case "MenuShop":
                UiMenuShop.ins.DissMiss();
                break;
            case "MenuShipUpgrade":
                UiMenuShipUpgrade.ins.DissMiss();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The back-key path also clears the button selection, which the plain DissMiss leaves alone.
    /// </summary>
    public void DissMissByBackey()
    {
        UiMenuBtns.ins.UnSelectAll();
        DissMiss();
    }

    /// <summary>
    /// Neither mSelectedMenu nor the open child menu is reset here, so reopening the same name
    /// skips CloseMenu.
    /// </summary>
    public void DissMiss()
    {
        PUi.ins.PlayAudioUiClose();

        goldDisplay.DissMiss();
        starDisplay.DissMiss();
        jewelDisplay.DissMiss();
        pieceDisplay.DissMiss();

        gameObject.SetActive(false);

        PBackKey.ins.RemoveOnClose(DissMissByBackey);
    }

    // 상단의 구매갯수 배지를 누를 때.
    public void BtnToggleUpgradeCountMode()
    {
        PUi.ins.PlayAudioClick();
        ToggleUpgradeCountMode();
        // The fighter or unit buttons are refreshed so they reflect the new count.
        UpdateChildMenuBtns();
    }

    // buy multiply 모드변경
	private void ToggleUpgradeCountMode()
    {
        // For example, 1 becomes 10 and 10 becomes 100; any other value, including 100, goes back
        // to 1.
        if (mUpgradeCount == 1)
            mUpgradeCount = 10;
        else if (mUpgradeCount == 10)
            mUpgradeCount = 100;
        else
            mUpgradeCount = 1;

        UpdateLanguage();
    }

    public void UpdateLanguage()
    {
        lbUpgradeCount.text = string.Format(Msg.BUY_X, mUpgradeCount);
    }

    /// <summary>
    /// Mode 0 in the animator and the "GoldStar" money toggle are used for every menu except the
    /// ship upgrade.
    /// </summary>
    private void ShowModeMultiSelect()
    {
        toggleMoney.SetActive("GoldStar");
        animMode.SetInteger("mode", 0);
    }

    private void ShowModeUpgrade()
    {
        toggleMoney.SetActive("Piece");
        animMode.SetInteger("mode", 1);
    }

    private void UpdateMoney()
    {
        // Gold uses ToGameDisplay, pieces use PUtil.ToMoney, and star and jewel use plain
        // ToString, written to both the displays and the labels.
        goldDisplay.text = PlayerInfo.Ins.Gold.ToGameDisplay();
        starDisplay.text = PlayerInfo.Ins.Star.ToString();
        jewelDisplay.text = PlayerInfo.Ins.Jewel.ToString();
        lbStar.text = PlayerInfo.Ins.Star.ToString();
        lbJewl.text = PlayerInfo.Ins.Jewel.ToString();
        
        pieceDisplay.text = PUtil.ToMoney(PlayerInfo.Ins.piece);
    }

    // prefab 아이템 동적 생성을 위함.
    public GameObject resItem;
	/// <summary>
	/// The template is moved under this menu and deactivated. Child menus such as UiMenuFighter
	/// clone it and activate the clones, so PAwake must run before they build their lists.
	/// </summary>
	private void InitScrollItem()
    {
        resItem.transform.SetParent(transform);
        resItem.gameObject.SetActive(false);
    }
}
