/*
 * Shows the touch-to-fight prompt: the instance registers itself and hides on PAwake, and BringIn
 * shows it with its animation.
 */
using UnityEngine;


public class UiTouchToFight : MonoBehaviour,  PAwake 
{
	public PAnimPlayer animPlayer;

	public static UiTouchToFight ins{ get; private set;}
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

	public void BringIn()
	{
		gameObject.SetActive(true);
		animPlayer.Play(PAnimGroup.GroupBringIn, null);
	}
}
