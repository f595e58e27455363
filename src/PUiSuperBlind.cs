/*
 * Blocker shared by several owners. It is shown when the first owner calls BringIn and hidden when
 * DissMiss removes the last one, and it holds a no-op back-key action while shown. Repeat BringIn
 * calls from one owner are ignored. PAwake registers ins and starts the blocker hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class PUiSuperBlind : MonoBehaviour, PAwake {

	public		static	PUiSuperBlind	ins { get; private set; }
	
	public void PAwake()
	{
		ins			= this;
		gameObject.SetActive(false);
	}
	public void PStart() {}


	List<GameObject>			mOnwers			= new List<GameObject>();

	public void	BringIn(GameObject onwer)
	{
		if(mOnwers.Contains(onwer))
			return;

		mOnwers.Add(onwer);
		if(mOnwers.Count == 1) {
			gameObject.SetActive(true);
			PBackKey.ins.AddOnClose(Dumi);
		}
	}

	void Dumi() {}

	public void DissMiss(GameObject onwer)
	{
		mOnwers.Remove(onwer);

		if(mOnwers.Count == 0) {
			PBackKey.ins.RemoveOnClose(Dumi);
			gameObject.SetActive(false);
		}
	}
}
