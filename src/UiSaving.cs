/*
 * Modal overlay shown while a save runs. BringIn shows a message and blocks the back key and
 * background taps with a no-op handler. DissMiss plays the closing animation and hides the object
 * only when it finishes.
 */
using UnityEngine;

public class UiSaving : MonoBehaviour, PAwake 
{
	public PAnimPlayer animPlayer;
	public UILabel lbSave;
	public PRepositionChild repositionChild;

	public static UiSaving ins { get; private set; }
	public void PAwake()
	{
		ins = this;
		gameObject.SetActive (false);
	}

	public void PStart()
	{
		
	}
			
	void OnDestroy()
	{
		if (ins == this)
			ins = null;
	}

	public void BringIn()
	{
		BringIn (null);
	}
	public void BringIn(string ment)
	{
		gameObject.SetActive (true);

		// Null or empty text falls back to Msg.SAVING_QUIT; the parameterless BringIn always takes
		// this branch.
		if (string.IsNullOrEmpty (ment)) {
			lbSave.text = Msg.SAVING_QUIT;
		} else {
			lbSave.text = ment;
		}
		repositionChild.Reposition ();

		PUi.ins.BackKeyOn (Dumi);
		PUi.ins.BackBlindOn(transform, Dumi);
		animPlayer.Play (PAnimGroup.GroupBringIn);
	}

	public void DissMiss()
	{	
		PUi.ins.BackBlindOff(transform);
		PUi.ins.BackKeyOff (Dumi);
		animPlayer.Play (PAnimGroup.GroupDissMiss, OnDissMiss_Finish);
	}
	void OnDissMiss_Finish()
	{
		gameObject.SetActive (false);
	}



	void Dumi()
	{
		
	}

}
