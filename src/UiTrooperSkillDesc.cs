/*
 * Popup describing one trooper's skills. BringIn stores the trooper index, shows the panel and,
 * while the front blind blocks input, fills the skill rows and plays the open animation. Back key
 * and back blind both close it through BtnCancel. DissMiss releases those hooks, plays the close
 * animation under the front blind and hides the object.
 */
using UnityEngine;
using System.Collections;

public class UiTrooperSkillDesc : MonoBehaviour
{
    public PAnimPlayer mAnimPlayer;

    public int trooperIndex;

    public UiItemTrooperSkillDesc[] items;

    public static UiTrooperSkillDesc ins { get; private set; }
    void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    public void Awake()
    {
        ins = this;

        // Prepared with PUi.ReadyPanel, then hidden until BringIn.
        PUi.ReadyPanel(gameObject);
        gameObject.SetActive(false);
    }

    public void BringIn(int trooperIndex)
    {
        this.trooperIndex = trooperIndex;
        gameObject.SetActive(true);

        StartCoroutine(BringInRoutine());
    }

    IEnumerator BringInRoutine()
    {
        PUi.ins.PlayAudioUiOpen();

        PUi.ins.BackKeyOn(BtnCancel);
        PUi.ins.BackBlindOn(transform, BtnCancel);
        PUi.ins.FrontBlindOn(transform);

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

    public void UpdateDisplay()
    {
        InfoTrooperSkill infoTrooperSkill = DicTrooperSkill.Data(trooperIndex);
        int trooperLevel = GameLevel.TrooperLevel(trooperIndex);

        // Row i shows skillSetAll[i] at the trooper's current level, so skillSetAll needs at least
        // items.Length entries. Every row gets the same open state, based on whether the player
        // has this trooper.
        for (int i = 0; i < items.Length; i++)
        {
            bool isOpen = GmCheck.HasTrooper(trooperIndex);

            items[i].SetInfo(infoTrooperSkill.skillSetAll[i], trooperLevel, isOpen);
        }
    }
}
