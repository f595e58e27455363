/*
 * A placeholder panel. PAwake registers the singleton and hides the object. BringIn activates it
 * and shows an under-construction message, and DissMiss hides it again.
 */
using UnityEngine;

public class UiMenuFly : MonoBehaviour, PAwake
{
    public static UiMenuFly ins { get; private set; }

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
        if (ins == this)
        {
            ins = null;
        }
    }

    public void BringIn()
    {
        gameObject.SetActive(true);
        UiMsg.ins.BringIn(Msg.UNDER_CONSTRCTION_FLY, null, EMessageType.JustYes);
    }

    public void DissMiss()
    {
        gameObject.SetActive(false);
    }
}
