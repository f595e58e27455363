/*
 * Turns the homing skill on and off and shows or hides HommingEffect to match. A timed start stops
 * the skill itself after the given number of seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Homming : MonoBehaviour {
    #region singleton

    public static Homming ins {
        get;
        private set;
    }

    void Awake() {
        ins = this;
        isReady = true;
        isActive = false;
    }

    void OnDestroy() {
        if (ins == this) {
            ins = null;
        }
    }

    #endregion
    public bool isReady { get; private set; }
    public bool isActive { get; private set; }

    //환생포인트 증가
    public int skillChance;


    /// <summary>
    /// The stop coroutine is not cancelled by an earlier StopSkill call, so StopSkill runs again
    /// when the time runs out.
    /// </summary>
    public void StartSkill(int duration) {
        StartSkill();
        StartCoroutine(StopSkillRoutine(duration)); //Stop Skill Routine
    }

    public void StartSkill() {
        isReady = false;
        isActive = true;
        HommingEffect.ins.Active();
    }

    public void StopSkill() {
        isReady = true;
        isActive = false;
        HommingEffect.ins.InActive();
    }

    IEnumerator StopSkillRoutine(int duration) {
        yield return new WaitForSeconds(duration);
        StopSkill();
    }
}
