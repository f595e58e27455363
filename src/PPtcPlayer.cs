/*
 * Moves its particle system to a world position and emits one particle. The second Play overload
 * also destroys the whole GameObject after the given number of seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PPtcPlayer : MonoBehaviour
{
    ParticleSystem ptcSystem;
    Transform mTn;

    void Awake()
    {
        mTn = transform;
        ptcSystem = GetComponent<ParticleSystem>();
    }

    public void Play(Vector3 pos)
    {
        // The transform is moved before Emit so the particle spawns at pos.
        mTn.position = pos;
        ptcSystem.Emit(1);
    }

    public void Play(Vector3 pos, float destroyTime)
    {
        Play(pos);
        StartCoroutine(DelayDestroy(destroyTime));
    }

    IEnumerator DelayDestroy(float destroyTime)
    {
        yield return new WaitForSeconds(destroyTime);

        Destroy(gameObject);
    }
}
