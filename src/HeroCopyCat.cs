/*
 * Runs the ship-copy skill by enabling all child CopyCatShip objects, which fire together for a
 * set time. The ship's damage is split evenly among them. isReady is false while the ships fly and
 * turns true again once they report that they have stopped.
 */
using UnityEngine;
using System.Collections;

public class HeroCopyCat : MonoBehaviour {

    CopyCatShip[] mCopyCatShips;

    public static HeroCopyCat ins { get; private set; }

    /// <summary>
    /// Child ships are collected, inactive ones included, before the object hides itself.
    /// </summary>
    void Awake() {
        ins = this;
        isReady = true;
        LinkCopyCatShip();
        gameObject.SetActive(false);
    }

    void OnDestroy() {
        ins = null;
    }

    void LinkCopyCatShip() {
        mCopyCatShips = transform.GetComponentsInChildren<CopyCatShip>(true);
    }

    public bool isReady { get; private set; }

    public void StartAttack(int duration) {                //스킬사용하면 전함과 동일하게 행동한다
        int level = GameLevel.SkillLevel(Const.INDEX_SKILL_HERO_COPY);
        InfoSkill info = DicSkill.Data(Const.INDEX_SKILL_HERO_COPY);
        float shootPerSec = GmCalc.Skill_HeroCopy_ShootPerSec(info, level);
        // The firing interval is the reciprocal of the shots per second; for example, 4 shots per
        // second give 0.25 seconds.
        float interval = 1 / shootPerSec;

        StartAttack(Ship.ins.Dmg, interval);
        StartCoroutine( StopRoutine(duration));
    }

    IEnumerator StopRoutine(int duration) {
        yield return new WaitForSeconds(duration);
        StopAttack();
    }

	//스킬사용하면 전함과 동일하게 행동한다
	public void StartAttack(BigInt dmg, float shootTic) {
        gameObject.SetActive(true);
        isReady = false;
        int length = mCopyCatShips.Length;
		// Damage is split with integer division; for example, damage 10 over 3 ships gives 3 each.
		BigInt padDmg = dmg / length;
        foreach (CopyCatShip c in mCopyCatShips) {
			c.StartAttack(padDmg, shootTic);
        }
        PSoundManager.ins.PlayOneShot(SoundInComming);
    }

	public AudioClip SoundInComming;
	public AudioClip SoundOut;

    //스킬종료
    public void StopAttack() {
        // Each ship calls back when it stops, so the reset runs once per ship.
        foreach (CopyCatShip c in mCopyCatShips) {
            c.StopAttack(()=>{
                isReady = true;
                gameObject.SetActive(false);
            });
        }
        PSoundManager.ins.PlayOneShot(SoundOut);
    }

}
