/*
 * Shows the current radio track's name with a change animation, and lets the player skip to the
 * next track through Radio.
 */
using UnityEngine;

public class UiRadio : MonoBehaviour 
{
	private Animator animator;
	private UILabel lbBgmName;

	void Awake()
	{
		ins = this;
		animator = transform.Find ("Anim").GetComponent<Animator> ();
		lbBgmName = transform.Find ("Anim/Label").GetComponent<UILabel> ();
	}

	public static UiRadio ins { get; private set; }
	void OnDestroy()
	{
		ins = null;
	}

	public void ChangedBGM()
	{
		// Shows whatever track Radio.ins holds at call time.
		lbBgmName.text = Radio.ins.currentBgm.name;
		animator.SetTrigger ("changed");
	}

	public void BtnChangeBGM()
	{
		PUi.ins.PlayAudioUiClose ();
		Radio.ins.PlayNext ();
	}

}
