/*
 * Plays the bombing skill. Active fixes the damage for the level, shows the object and triggers
 * its animation. OutRoutine lowers the music to 0.2 for the clip's length, then restores it and
 * hides the object. DropBomb only plays the visual burst, camera shake and sound; DropBombReal
 * applies the damage stored at activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bombing : MonoBehaviour {
    public static Bombing ins { get; private set; }
    void Awake()
    {
        ins = this;
        isReady = true;
        // Starts hidden and ready, and is shown only while a bombing plays.
        gameObject.SetActive(false);
    }
    void OnDestroy()
    {
        ins = null;
    }

    public Animator anim;
    public AnimationClip clip;
    public ParticleSystem ptcBomb;
    public AudioClip clipComming;
    public AudioClip clipBomb;

    public bool isReady { get; private set; }
    public void Active(int level)
    {
        isReady = false;
        gameObject.SetActive(true);
        mDmg = GameCore.ins.CalDmgBombing(level);
        anim.SetTrigger("play");
        StartCoroutine(OutRoutine());
    }

    IEnumerator OutRoutine()
    {
        // The previous music volume is kept so it can be restored after the clip.
        float bgmVolume = PSoundManager.ins.volumeBgm;
        PSoundManager.ins.volumeBgm = 0.2f;
        PSoundManager.ins.PlayOneShot(clipComming);
        yield return new WaitForSeconds(clip.length);
        PSoundManager.ins.volumeBgm = bgmVolume;
        isReady = true;
        gameObject.SetActive(false);
    }

    public void DropBomb()
    {
        // Each bomb lands at a random offset up to 3 units from the monster's hit position.
        Vector3 diff = UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(0.5f, 3.0f);
        ptcBomb.transform.position = Monster.ins.GetHitPos() + diff;
        ptcBomb.Emit(1);
        PGameCam.ins.transform.parent.GetComponent<ShakeBody>().PlayShakeWorldLarge();

        PSoundManager.ins.PlayOneShot(clipBomb);
    }
    BigInt mDmg;
    public void DropBombReal()
    {
        var info = new DamageInfo(mDmg, Who.Bombing);
        GameCore.ins.MonsterHit(info);
    }

}
