/*
 * Keeps a static instance of this panel and hides it at PAwake; OnDestroy clears that instance.
 */
using UnityEngine;

public class UiTopFixedMsg : MonoBehaviour, PAwake
{
    public static UiTopFixedMsg ins { get; private set; }
    public void PAwake()
    {
        ins = this;

        gameObject.SetActive(false);
    }

    public void PStart()
    {

    }

    void OnDestroy()
    {
        ins = null;
    }

    public void BringIn(string msg)
    {
    }

    public void BringIn(string msg, float outTime)
    {
    }
}
