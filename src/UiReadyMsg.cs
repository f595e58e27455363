/*
 * Shows a status line beside a loading icon, centers the pair and animates it in and out; the
 * instance registers itself and hides on PAwake until BringIn is called.
 */
using UnityEngine;


public class UiReadyMsg : MonoBehaviour,  PAwake 
{
	public Transform tnMent;
	public UISprite stLoadingIcon;
	public UILabel lbMent;
	public PAnimPlayer animPlayer;

	public static UiReadyMsg ins{ get; private set;}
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
		if(ins == this) ins = null;
	}

	public void BringIn(string msg)
	{
		gameObject.SetActive(true);
		lbMent.text = msg;
		Reposition();
		animPlayer.Play(PAnimGroup.GroupBringIn, null);
	}

	void Reposition()
	{
		// Shifts the pair left by half their combined width: an icon of 40 and a label of 200 put
		// the group at x = -120.
		tnMent.localPosition = new Vector3(-(stLoadingIcon.localSize.x + lbMent.localSize.x) * 0.5f, 0, 0);
	}

	public void DissMiss()
	{
		animPlayer.Play(PAnimGroup.GroupDissMiss, ()=>
		{
			gameObject.SetActive(false);
		});
	}


}
