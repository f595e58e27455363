/*
 * Moves the buff grid between two fixed local positions at x 320, where PositionUp sits 44 units
 * above PositionDown.
 */
using UnityEngine;

public class UiBuffGrid : MonoBehaviour, PAwake
{
    public static UiBuffGrid ins { get; private set; }

    private void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    public void PAwake()
    {
        ins = this;
    }

    public void PositionDown()
    {
        transform.localPosition = new Vector3(320f, -355f, 0f);
    }

    public void PositionUp()
    {
        transform.localPosition = new Vector3(320f, -311f, 0f);
    }
}
