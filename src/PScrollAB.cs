/*
 * Moves its transform down at scrollSpeed units per second and shifts it back up by scrollRange
 * once it reaches -scrollRange, so the motion loops.
 */
using UnityEngine;

public class PScrollAB : MonoBehaviour
{
    public float scrollSpeed;
    public float scrollRange;
    private Transform mTn;

    private void Awake()
    {
        mTn = transform;
    }


    void Update()
    {
        mTn.Translate(new Vector3(0, -this.scrollSpeed * Time.deltaTime, 0));

        if (this.mTn.localPosition.y <= -this.scrollRange)
        {
            Vector3 position = this.mTn.localPosition;
            position.y += this.scrollRange;
            mTn.localPosition = position;
        }
    }

}
