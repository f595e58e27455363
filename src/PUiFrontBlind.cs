/*
 * Shows or hides this overlay, pushing a no-op back-key action while it is shown so that Escape
 * closes nothing.
 */
using UnityEngine;

public class PUiFrontBlind : MonoBehaviour {
	public void Active(bool active)
	{
		if(active) {
			PBackKey.ins.AddOnClose(Dumi);
			gameObject.SetActive(true);
		} else {
			PBackKey.ins.RemoveOnClose(Dumi);
			gameObject.SetActive(false);
		}
	}

	public void Dumi() {}
}
