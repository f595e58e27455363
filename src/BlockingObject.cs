/*
 * Counts enabled instances in the static blockingCount, and nothingBlocking is true at zero. The
 * block setter ignores repeated values, so OnDisable followed by OnDestroy decrements only once.
 */
using UnityEngine;

public class BlockingObject : MonoBehaviour
{
    public static int blockingCount;
    public bool mBlocking;

    public static bool nothingBlocking { get { return blockingCount == 0; } }

    bool block
    {
        set
        {
            if (mBlocking == value) return;
            mBlocking = value;
            if (mBlocking) blockingCount++;
            else blockingCount--;
        }
    }

    private void OnEnable()
    {
        block = true;
    }

    private void OnDisable()
    {
        block = false;
    }

    private void OnDestroy()
    {
        block = false;
    }
}
