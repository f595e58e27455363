/*
 * Top bar holding the gold display. Init shows it, records the gold icon's world position as
 * CoinPosition, and writes the player's gold via ToGameDisplay.
 */
using UnityEngine;

public class UiTopMenu : MonoBehaviour
{
    public static UiTopMenu ins { get; private set; }
    void Awake()
    {
        ins = this;
    }

    void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    public UiGoldDisplay goldDisplay;

    public Transform IconGold;

    /// <summary>
    /// Read once in Init. It is Vector3.zero before Init and does not follow the icon if the icon
    /// moves later.
    /// </summary>
    private Vector3 mCoinPosition;
    public Vector3 CoinPosition { get { return mCoinPosition; } }

    public UISprite spriteBtnArchive;

    public void Init()
    {
        goldDisplay.BringIn();

        InitCoinPosition();
        UpdateGold();
    }

    void UpdateGold()
    {
        goldDisplay.text = PlayerInfo.Ins.Gold.ToGameDisplay();
    }

    void InitCoinPosition()
    {
        mCoinPosition = IconGold.position;
    }
}
