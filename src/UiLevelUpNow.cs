/*
 * A temporary level-up banner. BringIn fills the labels from UserLevel's current level data,
 * activates the object and starts a routine. That routine triggers "bringIn", waits 3 seconds,
 * triggers "dissMiss", waits for that clip's length, then hides the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiLevelUpNow : MonoBehaviour, PAwake
{
    public static UiLevelUpNow ins { get; private set; }

    public Animator anim;
    public UILabel lbLevel;
    public UILabel lbDescFighter;
    public UILabel lbDescTrooper;
    public UILabel lbRPM;

    public void PAwake()
    {
        ins = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (ins == this)
        {
            ins = null;
        }
    }

    public void BringIn()
    {
        UpdateDisplay();
        gameObject.SetActive(true);
        // Stopping any running routine means a repeated level-up restarts the timing, so an
        // earlier routine cannot hide the new banner early.
        StopAllCoroutines();
        StartCoroutine(BringInRoutine());
    }

    private IEnumerator BringInRoutine()
    {
        anim.SetTrigger("bringIn");
        yield return new WaitForSeconds(3f);

        anim.SetTrigger("dissMiss");
        yield return new WaitForSeconds(PUtil.GetAnimationLength(anim, "dissMiss"));

        gameObject.SetActive(false);
    }

    private void UpdateDisplay()
    {
        lbLevel.text = UserLevel.ins.level.ToString();
        lbDescFighter.text = string.Format(Msg.LEVELUP_NOW_DESC_FIGHTER, UserLevel.ins.infoLevel.fighterAttackPer);
        lbDescTrooper.text = string.Format(Msg.LEVELUP_NOW_DESC_TROOPER, UserLevel.ins.infoLevel.trooperAttackPer);
        lbRPM.text = string.Format(Msg.LEVELUP_NOW_DESC_RPM, UserLevel.ins.infoLevel.spinSpeedPer);
    }

}
