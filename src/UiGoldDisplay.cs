/*
 * Shows one player resource (gold, star, jewel or ship piece), chosen by displayType, in a label.
 * While shown, it listens to the matching PlayerInfo change event and triggers a "play" animation
 * on each change. BringIn subscribes and DissMiss or OnDestroy unsubscribes; the addedEvent flag
 * pairs them.
 */
using UnityEngine;

public class UiGoldDisplay : MonoBehaviour
{
    public UILabel lbCoin;
    public Animator animGold;

    public DisplayType displayType;

    void Awake()
    {
        if(animGold == null)
        {
            // When no animator is assigned, one on the same GameObject is used.
            animGold = GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Write-only shortcut for setting the label directly, outside the change events.
    /// </summary>
    public string text
    {
        set
        {
            lbCoin.text = value;
        }
    }

    public void BringIn()
    {
        AddEvent();
    }

    void OnDestroy()
    {
        RevEvent();
    }

    public void DissMiss()
    {
        RevEvent();
    }

    /// <summary>
    /// Guards against double subscription when BringIn is called repeatedly, and against
    /// unsubscribing when nothing was added.
    /// </summary>
    private bool addedEvent;
    void AddEvent()
    {
        if (addedEvent) return;
        addedEvent = true;

        switch(displayType)
        {
            case DisplayType.Gold:
                PlayerInfo.Ins.onChangedGold += OnChangedGold;
                break;
            case DisplayType.Star:
                PlayerInfo.Ins.onChangedStar += OnChangedStar;
                break;
            case DisplayType.Jewl:
                PlayerInfo.Ins.onChangedJewl += OnChangedJewl;
                break;
            case DisplayType.Piece:
                PlayerInfo.Ins.onChangedShipPiece += OnChangedShipPiece;
                break;
        }
    }

    void RevEvent()
    {
        if (addedEvent == false) return;
        addedEvent = false;

        // The flag is cleared before this check, so if PlayerInfo is already gone during teardown,
        // the unsubscribe is skipped and the display still counts as unsubscribed.
        if (PlayerInfo.Ins == null) return;

        switch(displayType)
        {
            case DisplayType.Gold:
                PlayerInfo.Ins.onChangedGold -= OnChangedGold;
                break;
            case DisplayType.Star:
                PlayerInfo.Ins.onChangedStar -= OnChangedStar;
                break;
            case DisplayType.Jewl:
                PlayerInfo.Ins.onChangedJewl -= OnChangedJewl;
                break;
            case DisplayType.Piece:
                PlayerInfo.Ins.onChangedShipPiece -= OnChangedShipPiece;
                break;
        }
    }

    void OnChangedGold()
    {
        // Gold goes through ToGameDisplay, while star and jewel use plain ToString and piece uses
        // PUtil.ToMoney.
        lbCoin.text = PlayerInfo.Ins.Gold.ToGameDisplay();

        AnimGoldChanged();
    }

    void OnChangedStar()
    {   
        lbCoin.text = PlayerInfo.Ins.Star.ToString();

        AnimGoldChanged();
    }

    void OnChangedJewl()
    {   
        lbCoin.text = PlayerInfo.Ins.Jewel.ToString();

        AnimGoldChanged();
    }

    void OnChangedShipPiece()
    {
        lbCoin.text = PUtil.ToMoney(PlayerInfo.Ins.piece);

        AnimGoldChanged();
    }

    void AnimGoldChanged()
    {
        // The trigger is skipped while the display is hidden in the hierarchy; the label text is
        // still updated.
        if (gameObject.activeInHierarchy == false) return;

        animGold.SetTrigger("play");
    }
}
