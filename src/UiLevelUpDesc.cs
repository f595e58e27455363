/*
 * A popup comparing the bonuses of the player's current level with those of the next level. PAwake
 * registers the singleton, finds the PAnimPlayer and hides the object. BringIn activates it and
 * starts a routine. That routine points the back key and the back blind at BtnCancel, fills both
 * panels, and holds the front blind while the bring-in animation plays. DissMiss reverses this: it
 * unregisters both handlers, holds the front blind during the dismiss animation, then deactivates
 * the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiLevelUpDesc : MonoBehaviour, PAwake
{
    public static UiLevelUpDesc ins { get; private set; }

    private PAnimPlayer mAnimPlayer;

    public Transform tnCurrent;
    public Transform tnNext;

    void OnDestroy()
    {
        if (ins == this)
        {
            ins = null;
        }
    }

    public void PAwake()
    {
        ins = this;

        // The component is looked up before the object is deactivated, and it is reused for both
        // animations.
        mAnimPlayer = gameObject.GetComponentInChildren<PAnimPlayer>();
        gameObject.SetActive(false);
    }

    public void BringIn()
    {
        PUi.ins.PlayAudioUiOpen();
        // The object must be active before StartCoroutine, which cannot run on an inactive object.
        gameObject.SetActive(true);
        StartCoroutine(BringInRoutine());
    }

    private IEnumerator BringInRoutine()
    {
        PUi.ins.BackKeyOn(BtnCancel);
        PUi.ins.FrontBlindOn(transform);
        PUi.ins.BackBlindOn(transform, BtnCancel);

        UpdateDisplay();

        mAnimPlayer.Play(PAnimGroup.GroupBringIn, null);
        // The wait length comes from the animation group itself, so FrontBlindOff matches the end
        // of the animation.
        yield return new WaitForSeconds(mAnimPlayer.PlayTime(PAnimGroup.GroupBringIn));

        PUi.ins.FrontBlindOff(transform);
    }

    public void DissMiss()
    {
        StartCoroutine(DissMissRoutine());
    }

    private IEnumerator DissMissRoutine()
    {
        PUi.ins.PlayAudioUiClose();

        PUi.ins.BackKeyOff(BtnCancel);
        PUi.ins.BackBlindOff(transform);
        PUi.ins.FrontBlindOn(transform);

        mAnimPlayer.Play(PAnimGroup.GroupDissMiss, null);
        yield return new WaitForSeconds(mAnimPlayer.PlayTime(PAnimGroup.GroupDissMiss));

        PUi.ins.FrontBlindOff(transform);
        gameObject.SetActive(false);
    }

    public void BtnCancel()
    {
        DissMiss();
    }

    public void UpdateDisplay()
    {
        UpdateInfo(tnCurrent, UserLevel.ins.level, Msg.CURRENT_LEVEL);
        UpdateInfo(tnNext, UserLevel.ins.level + 1, Msg.NEXT_LEVEL);
    }

    /// <summary>
    /// A level above DicLevel.maxLevel shows the maxLevel child instead of the grid. For example,
    /// at maxLevel the current panel shows data, while the next panel (maxLevel + 1) shows the max
    /// marker. The child paths must match the hierarchy names exactly.
    /// </summary>
    private void UpdateInfo(Transform tn, int level, string title)
    {
        if (level > DicLevel.maxLevel)
        {
            tn.Find("maxLevel").gameObject.SetActive(true);
            tn.Find("Grid").gameObject.SetActive(false);
        }
        else
        {
            tn.Find("maxLevel").gameObject.SetActive(false);
            tn.Find("Grid").gameObject.SetActive(true);

            InfoLevel infoLevel = DicLevel.Data(level);

            tn.Find("Grid/1. title").GetComponent<UILabel>().text = title;
            tn.Find("Grid/2. desc_fihter").GetComponent<UILabel>().text = string.Format(Msg.LEVELUP_NOW_DESC_FIGHTER, infoLevel.fighterAttackPer);
            tn.Find("Grid/3. desc_trooper").GetComponent<UILabel>().text = string.Format(Msg.LEVELUP_NOW_DESC_TROOPER, infoLevel.trooperAttackPer);
            tn.Find("Grid/4. desc_rpm").GetComponent<UILabel>().text = string.Format(Msg.LEVELUP_NOW_DESC_RPM, infoLevel.spinSpeedPer);
        }
    }

}
