/*
 * Singleton blocking panel hidden at PAwake. BringIn and DissMiss only switch its object on and
 * off, and OnDestroy releases the instance if it is still this one.
 */
using UnityEngine;

public class UiTutorialBlock : MonoBehaviour, PAwake
{
    public static UiTutorialBlock ins { get; private set; }

    public void PAwake()
    {
        ins = this;
        gameObject.SetActive(false); 
    }

    void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    public void BringIn()
    {
        gameObject.SetActive(true);
    }

    public void DissMiss()
    {
        gameObject.SetActive(false);
    }
}
