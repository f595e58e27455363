/*
 * Holds one integer and one string on a GameObject, with no behaviour of its own.
 */
using UnityEngine;

public class JustData : MonoBehaviour
{
    public int intData;
    public string stringData;
}
