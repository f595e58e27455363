/*
 * A button in a selectable group: a click plays a sound and is passed to its selector, which then
 * tints it white when selected or gray otherwise.
 */
using UnityEngine;

public class PBtnGroup : MonoBehaviour {

	public PBtnGroupSelector selector;
	public string btnName;

	private UISprite mStBtn;

	void Awake(){
		// The sprite is cached here, so tint calls made before Awake have no sprite to color.
		mStBtn = GetComponent<UISprite> ();
	}
	
	public void BtnClick () {
		PUi.ins.PlayAudioClick();



		if (selector != null) {
			selector.Clicked (this);
		}
	}

	public void Init(bool selected){
		this.UpdateSelected (selected);
	}

	void UpdateSelected(bool selected){
		if (selected) {
			mStBtn.color = Color.white;
		} else {
			mStBtn.color = Color.gray;
		}
	}

	public void SelectedAgain () {



		
	}

	public void Selected(){
		this.UpdateSelected (true);
	}

	public void DeSelected(){
		this.UpdateSelected (false);
	}
}
