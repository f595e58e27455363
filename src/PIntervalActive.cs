/*
 * Makes a target object blink on a repeating schedule. After each wait of intervalTime seconds it
 * switches the target on and off three times, with each state lasting avtiveTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PIntervalActive : MonoBehaviour
{
    public GameObject target;
    public bool startWithInactiveTarget = true;
    public float intervalTime = 10;
    public float avtiveTime = 1;

    private void OnEnable()
    {
        // The target's starting state is set before the routine starts, so the target shows that
        // state for the whole first interval.
        if(startWithInactiveTarget)
        {
            target.SetActive(false);
        }
        else
        {
            target.SetActive(true);
        }
        StartCoroutine(IntervalActiveRoutine());
    }

    IEnumerator IntervalActiveRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(intervalTime);
            // With the defaults of 10 and 1, one cycle is 10 s idle plus 6 s of blinking, 16 s in
            // all, and it ends with the target off.
            for (int i = 0; i < 3; i++)
            {
                target.SetActive(true);
                yield return new WaitForSeconds(avtiveTime);
                target.SetActive(false);
                yield return new WaitForSeconds(avtiveTime);
            }
        }
    }
}
