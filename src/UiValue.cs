/*
 * Label updater: when enabled with type RPM, it waits until Ship.ins exists, then writes that
 * ship's rpm every frame, e.g. 12345 as "12,345" with a comma group separator.
 */
using UnityEngine;
using System.Collections;

public class UiValue : MonoBehaviour
{
    public enum ValueType
    {
        Null,
        RPM,
    }

    public ValueType type = ValueType.Null;

    UILabel mLabel;

    void Awake()
    {
        mLabel = GetComponent<UILabel>();
    }

    void OnEnable()
    {
        switch(type)
        {
            case ValueType.RPM:
                {
                    StartCoroutine(RPMRoutine());
                }
                break;
        }
    }

    IEnumerator RPMRoutine()
    {
        yield return new WaitWhile(()=> Ship.ins == null);

        // Cached once, so if Ship.ins is later replaced this label keeps reading the old ship.
        Ship _ship = Ship.ins;
        
        while (true)
        {
            mLabel.text = _ship.rpm.ToString("#,##0");

            yield return null;
        }
    }
}
