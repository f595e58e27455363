/*
 * Debug panel whose buttons write typed values straight into player, ship and save state. BringIn
 * and DissMiss toggle it with an animation. They register a back key and a back blind that both
 * close it, and raise a front blind that blocks input until the animation's completion callback
 * removes it. Numeric inputs are parsed with new BigInt or int.Parse, and int.Parse throws on text
 * that is not a whole number. The ship upgrade buttons and the save reset quit the application
 * right after writing.
 */
using DG.Tweening;
using UnityEngine;

public class UiDebug : MonoBehaviour, PAwake
{
    public static UiDebug ins { get; private set; }

    public bool opend = false;

    PAnimPlayer mAnimPlayer;

    [Header("Level")]
    public UIInput uiInputSpinAtk;
    public UIInput uiInputSpinIncrease;

    [Header("Star")]
    public UIInput uiInputStar;

    [Header("Money")]
    public UIInput uiInputGold;

    [Header("Piece")]
    public UIInput uiInputPiece;

    [Header("Spin Speed")]
    public UISlider uiSlider;
    public UILabel lbCurSpeed;

    [Header("보석")]
    public UIInput uiInpugJewel;

    private void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    public void PAwake()
    {
        ins = this;

        mAnimPlayer = GetComponentInChildren<PAnimPlayer>();
        gameObject.SetActive(false);
    }
    public void PStart()
    {

    }

    /// <summary>
    /// Opening and closing mirror each other: BringIn adds the back key and back blind, and
    /// DissMiss removes them. Each brackets its animation with the front blind.
    /// </summary>
    public void BringIn()
    {
        opend = true;
        gameObject.SetActive(true);
        PUi.ins.BackKeyOn(BtnClose);
        PUi.ins.BackBlindOn(transform, BtnClose);
        PUi.ins.FrontBlindOn(transform);
        mAnimPlayer.Play(PAnimGroup.GroupBringIn, delegate
        {
            PUi.ins.FrontBlindOff(transform);
        });

    }

    void DissMiss()
    {
        opend = false;
        PUi.ins.FrontBlindOn(transform);
        PUi.ins.BackBlindOff(transform);
        PUi.ins.BackKeyOff(BtnClose);
        mAnimPlayer.Play(PAnimGroup.GroupDissMiss, delegate
        {
            PUi.ins.FrontBlindOff(transform);
            // The panel is hidden only when the close animation completes, so it stays visible
            // while that animation plays.
            gameObject.SetActive(false);
        });
    }

    void BtnClose()
    {
        PUi.ins.PlayAudioClick();
        DissMiss();
    }
    public void BtnAuto()
    {

    }

    //버튼
    public void BtnToggle()
    {
        if (opend)
            DissMiss();
        else
            BringIn();
    }
    public void BtnResetSave()
    {
        SaveManager.ins.reset = true;
        Application.Quit();
    }
    public void BtnMoneySet()
    {
        BigInt gold = new BigInt(uiInputGold.value);
        PlayerInfo.Ins.SetGold(gold);
    }

    public void BtnPieceSet()
    {
        BigInt piece = new BigInt(uiInputPiece.value);
        PlayerInfo.Ins.SetPiece(piece);
    }
    public void BtnSetSpinAtk()
    {
        int val = int.Parse(uiInputSpinAtk.value);
        // Each upgrade button changes one value and passes the ship's current other value
        // unchanged.
        Ship.ins.Upgrade(val, Ship.ins.spinAtkIncrease);
        Application.Quit();
    }


    public void BtnSetSpinAtkIncrease()
    {
        int val = int.Parse(uiInputSpinIncrease.value);
        Ship.ins.Upgrade(Ship.ins.spinAtkIndex, val);
        Application.Quit();
    }

    public void BtnStarUp()
    {
        int starNum = int.Parse(uiInputStar.value);
        PlayerInfo.Ins.SetStar(starNum);
    }

    public void BtnMeteor()
    {
        Meteor.ins.DebugCall();
        DissMiss();
    }


    public void OnChangedSpinSpeed()
    {
        // The slider's 0–1 value maps linearly onto 250–943; at 0.5 the label shows 596, which is
        // 596.5 truncated.
        lbCurSpeed.text = ((int)Mathf.Lerp(250f, 943f, uiSlider.value)).ToString();
    }
    public void BtnApplySpinSpeed()
    {
        float pow = Mathf.Lerp(250f, 943f, uiSlider.value);
        // The same mapped value is multiplied by 360/60, that is by 6: slider 0.5 gives 596.5 × 6
        // = 3579 passed to SetSpinPerSec.
        Ship.ins.spinObject.SetSpinPerSec(pow * 360f / 60f);
    }

    public void BtnJewelSet()
    {
        PlayerInfo.Ins.SetJewel(int.Parse(uiInpugJewel.value));
    }
}
