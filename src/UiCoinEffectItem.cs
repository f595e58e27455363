/*
 * Animates one coin toward a target with a random initial drift and a pull that strengthens each
 * frame. On arrival it credits its gold and returns itself through the finish callback. Play
 * stores the target, amount and callback, activates the object and starts the routine.
 */
using System;
using System.Collections;
using UnityEngine;

public class UiCoinEffectItem : MonoBehaviour
{
    float mDecreaseForward = 2f;
    float mIncreaseTarget = 0.8f;
    Vector3 mflyTarget;

    BigInt mGold;

    Action<UiCoinEffectItem> mOnFinish;

    public void Play(Vector3 startPos, Vector3 flyTarget, BigInt gold, Action<UiCoinEffectItem> onFinish)
    {
        mflyTarget = flyTarget;
        mGold = gold;
        mOnFinish = onFinish;

        gameObject.SetActive(true);
        transform.position = startPos;
        StartCoroutine(PlayRoutine());
    }



    IEnumerator PlayRoutine()
    {
        var tn = this.transform;

        // The drift is 0.2 to 0.8 units in a random direction. The decay and pull rates are also
        // re-rolled on every flight, which overwrites the field initialisers.
        Vector3 posForward = UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(0.2f, 0.8f);
        posForward.z = 0f;
        mIncreaseTarget = UnityEngine.Random.Range(0.5f, 0.8f);
        mDecreaseForward = UnityEngine.Random.Range(1f, 2f);
        float pullPower = 0f;

        while (true)
        {
            // Arrival means within about 0.03 units, the square root of the 0.001 squared
            // distance.
            if ((mflyTarget - tn.position).sqrMagnitude <= 0.001f)
            {
                break;
            }

            tn.position += posForward * 2f * Time.deltaTime;
            tn.position = Vector3.MoveTowards(tn.position, mflyTarget, Time.deltaTime * pullPower);
            // Each frame the drift shrinks by deltaTime*mDecreaseForward of itself, while the pull
            // speed grows linearly. After one second at mIncreaseTarget 0.5, the coin closes on
            // the target at up to 0.5 units per second.
            posForward -= Time.deltaTime * posForward * mDecreaseForward;

            pullPower += Time.deltaTime * mIncreaseTarget;

            yield return null;
        }

        // Gold is added only on arrival, before the object is hidden and handed back to the pool
        // owner.
        PlayerInfo.Ins.PlusGold(mGold);
        this.gameObject.SetActive(false);
        mOnFinish(this);
    }


}
