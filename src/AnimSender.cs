/*
 * Relays an animation event's string to target as OnAnimAction.
 */
using UnityEngine;

public class AnimSender : MonoBehaviour
{
    public GameObject target;

    public void SendMessage(string msg)
    {
        target.SendMessage("OnAnimAction", msg);
    }
}
