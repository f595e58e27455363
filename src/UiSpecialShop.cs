/*
 * Shows a special-goods shop panel. PAwake hides it, and BringIn shows it, marks the first-run
 * flag as used, and plays the open animation while it refreshes the group titles, item rows and
 * time-machine count. Item rows are built once from DicSpecialShop.dicData into four grids by
 * goods type, then rebound by enumeration position on every refresh. Buying runs through three
 * callbacks that share mCurrentBuyIndex: Buy asks for confirmation, a confirmed answer starts the
 * purchase, and a successful purchase refreshes the panel and shows either the auto-spin effect or
 * a success message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ui special shop.
/// </summary>
public class UiSpecialShop : MonoBehaviour, PAwake
{
    private PAnimPlayer mAnimPlayer;
    
    /// <summary>
    /// Template row. ReadyItem hides it and moves it under this panel before cloning, so it never
    /// shows inside a grid, and each clone is switched on separately.
    /// </summary>
    public GameObject mResItem;
    public UILabel mLbTimeMahcineCount;

    public UIGrid mGridStar;
    public UIGrid mGridAuto;
    public UIGrid mGridBreakPingpong;
    public UIGrid mGridTimeMachine;

    private Coroutine coGoodsChangeTime;

    [Header("링크")]
    public UILabel lbGoupStar;
    public UILabel lbGoupAutoSpnner;
    public UILabel lbGoupBrokenPinpong;
    public UILabel lbGoupTimeMachine;

    /// <summary>
    /// ReadyItem fills this in DicSpecialShop.dicData order, and UpdateItems relies on that same
    /// order and count. Entries already present here stop ReadyItem from building any rows.
    /// </summary>
    public List<UiSpecialShopItem> items = new List<UiSpecialShopItem>();

    public static UiSpecialShop ins { get; private set; }

    void OnDestroy()
    {
        // Clears the static reference only while it still points to this panel, so a newer
        // instance's registration survives.
        if (ins == this)
            ins = null;
    }

    #region PA
    public void PAwake()
    {
        ins = this;
        mAnimPlayer = gameObject.GetComponentInChildren<PAnimPlayer>();

        gameObject.SetActive(false);
    }
    #endregion

    #region BringIn And DissMiss
    public void BringIn()
    {
        gameObject.SetActive(true);
        // Stores 1 under the PlayerPrefs key, so IsFirstRun reads false from now on.
        IsFirstRun = false;

        StartCoroutine(BringInRoutine());
    }

    IEnumerator BringInRoutine()
    {
        PUi.ins.PlayAudioUiOpen();

        // Back key and back blind both route to BtnCancel, and the front blind blocks input until
        // the open animation has played.
        PUi.ins.BackKeyOn(BtnCancel);
        PUi.ins.FrontBlindOn(transform);
        PUi.ins.BackBlindOn(transform, BtnCancel);

        // Content is refreshed before the animation starts, so the panel animates in with current
        // rows.
        UpdateDisplay();
        mAnimPlayer.Play(PAnimGroup.GroupBringIn);
        yield return new WaitForSeconds(mAnimPlayer.PlayTime(PAnimGroup.GroupBringIn));

        PUi.ins.FrontBlindOff(transform);
    }

    public void DissMiss()
    {
        StartCoroutine(DissMissRoutine());
    }

    IEnumerator DissMissRoutine()
    {
        PUi.ins.PlayAudioUiClose();

        // Input hooks are released before the close animation, and the object is deactivated only
        // after the animation's play time has passed.
        PUi.ins.BackKeyOff(BtnCancel);
        PUi.ins.BackBlindOff(transform);

        PUi.ins.FrontBlindOn(transform);
        mAnimPlayer.Play(PAnimGroup.GroupDissMiss);
        yield return new WaitForSeconds(mAnimPlayer.PlayTime(PAnimGroup.GroupDissMiss));
        PUi.ins.FrontBlindOff(transform);


        gameObject.SetActive(false);
    }

    public void BtnCancel()
    {
        DissMiss();
    }
    #endregion

    void ReadyItem()
    {
        mResItem.SetActive(false);
        mResItem.transform.SetParent(transform);

        // Rows are built only on the first refresh, and later calls reuse them. Each dictionary
        // entry gets one clone, placed by GetGrid, and each grid is repositioned once after all
        // clones are added.
        if (items.Count == 0)
        {
            foreach(var pair in DicSpecialShop.dicData)
            {
                GameObject go = Instantiate(mResItem, GetGrid(pair.Value.goodsType));
                go.SetActive(true);

                UiSpecialShopItem uisi = go.GetComponent<UiSpecialShopItem>();
                items.Add(uisi);
            }

            mGridStar.Reposition();
            mGridAuto.Reposition();
            mGridBreakPingpong.Reposition();
            mGridTimeMachine.Reposition();
        }
    }

    Transform GetGrid(GoodsType goodsType)
    {
        switch(goodsType)
        {
            case GoodsType.Star: return mGridStar.transform;
            case GoodsType.AutoSpin70: return mGridAuto.transform;
            case GoodsType.PinpongBreak: return mGridBreakPingpong.transform;
            case GoodsType.TimeMachine: return mGridTimeMachine.transform;
        }

        // Any other goods type falls back to the time-machine grid.
        return mGridTimeMachine.transform;
    }

    void UpdateGroupTitle()
    {
        lbGoupStar.text = Msg.STAR_PIECE;
        lbGoupAutoSpnner.text = Msg.AUTO_SPINNER;
        lbGoupBrokenPinpong.text = Msg.BROKEN_PINGPONG;
        lbGoupTimeMachine.text = Msg.TIMEMAHCINE;
    }

    #region Update Display
    void UpdateDisplay()
    {
        UpdateGroupTitle();

        ReadyItem();
        
        UpdateItems();

        Update_TimeMachine();
    }

    void UpdateItems()
    {
        // Binds by position: the i-th row gets the i-th dictionary entry, matching the order
        // ReadyItem used. More entries than rows would throw ArgumentOutOfRangeException.
        int i = 0;
        foreach (var pair in DicSpecialShop.dicData)
        {
            items[i].index = pair.Value.index;
            items[i].UpdateDisplay();
            i++;
        }
    }

    void Update_TimeMachine()
    {
        // For example, 3 machines shows "x3".
        mLbTimeMahcineCount.text = "x" + PlayerInfo.Ins.timeMacine;
    }
    #endregion

    #region BUY
    /// <summary>
    /// Shared between Buy and its two callbacks. A second Buy before the result arrives replaces
    /// the index they read.
    /// </summary>
    public int mCurrentBuyIndex;

    public void Buy(int index)
    {
        mCurrentBuyIndex = index;

        JavisAsk.Buy_SpecialShopItem(mCurrentBuyIndex, OnResultAsk);
    }

    void OnResultAsk(ResultBox rbox)
    {
        // A declined or failed confirmation ends the flow with nothing bought.
        if (rbox.isSuccess)
        {
            JavisBuy.Ins.Buy_SpecialShopItem(mCurrentBuyIndex, Buy_Result);
        }
    }

    /// <summary>
    /// Only IsSuccess decides what happens. The panel is refreshed before the notice, and
    /// AutoSpin70 goods show their own effect instead of the generic message.
    /// </summary>
    void Buy_Result(PResult rbox, bool deferredMode)
    {
        if (rbox.IsSuccess)
        {
            UpdateDisplay();

            InfoSepcialShop info = DicSpecialShop.Data(mCurrentBuyIndex);
            string name = DicLng.Data(info.nameCode);

            if (info.goodsType == GoodsType.AutoSpin70)
            {
                UiEffect70AutoActive.ins.BringIn();
            }
            else
            {
                UiMsg.ins.BringIn
                (
                    string.Format(Msg.SUCCESS_BUY_X, name),
                    null,
                    EMessageType.JustYes
                );
            }
        }
    }
    #endregion

    public bool IsFirstRun
    {
        get
        {
            // A missing key reads as 0, so a player who never opened the shop counts as first run.
            int value = PlayerPrefs.GetInt("keodkowowo3", 0);

            if (value == 0)
                return true;

            return false;
        }
        private set
        {
            // Stored inverted: true writes 0 and false writes 1.
            if (value)
                PlayerPrefs.SetInt("keodkowowo3", 0);
            else
                PlayerPrefs.SetInt("keodkowowo3", 1);
        }
    }
}
