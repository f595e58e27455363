/*
 * Shows the stage number on two labels and animates each change. Init fills the back label and
 * subscribes to Monster's onChanged, and each change restarts a routine that puts the previous
 * index on the front label and the current one on the back, then plays the animation.
 */
using UnityEngine;
using System.Collections;

public class UiStage : MonoBehaviour
{
    public UILabel lbFront;
    public UILabel lbBack;
    public Animation anim;

    public static UiStage ins { get; private set; }
    void Awake()
    {
        ins = this;
    }

    public void Init()
    {
        lbBack.text = Monster.ins.currentMonsterIndex.ToString();
        Monster.ins.onChanged += OnChangedStage;
    }

    public void UpdateStage()
    {
        lbFront.text = Monster.ins.currentMonsterIndexPre.ToString();
        lbBack.text = Monster.ins.currentMonsterIndex.ToString();
    }

    void OnChangedStage()
    {
        // A change that arrives during a running animation cancels its wait and restarts the
        // effect with fresh numbers.
        StopAllCoroutines();
        StartCoroutine(ChangeEffectRoutine());
    }

    IEnumerator ChangeEffectRoutine()
    {
        UpdateStage();
        anim.Play();

        yield return new WaitWhile(() => anim.isPlaying);
    }
}
