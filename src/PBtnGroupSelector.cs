/*
 * Coordinates the PBtnGroup buttons under this object: clicking a new button opens the menu named
 * by its btnName and grays the others, while clicking the current one again dismisses the menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class PBtnGroupSelector : MonoBehaviour {

	private PBtnGroup mLastSelected;

	private List<PBtnGroup> mBtnGroups;
	// Use this for initialization
	void Start () {
		mBtnGroups = new List<PBtnGroup>(transform.GetComponentsInChildren<PBtnGroup>(true));
		foreach (var item in mBtnGroups) {
			item.selector = this;
			item.Init(true);
		}
	}

	public void Clicked(PBtnGroup btnGroup){
		if (mLastSelected == btnGroup) {
			UiMenu.ins.DissMiss();
			this.UnSelectAll();
		} else if (mLastSelected != btnGroup) {
			mLastSelected = btnGroup;
			UiMenu.ins.BrinIn (mLastSelected.btnName);
			foreach (var item in mBtnGroups) {
				if (item == btnGroup) {
					item.Selected();
				} else {
					item.DeSelected ();
				}
			}
		}
	}

	public void UnSelectAll(){
		// With nothing selected every button is drawn white, the same look as after Start.
		mLastSelected = null;
		foreach (var item in mBtnGroups) {
			item.Selected ();
		}
	}
}
