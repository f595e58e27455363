/*
 * Shifts this object left by half the summed widths of its descendant widgets, so two children 100
 * and 60 wide give x = -80.
 */
using UnityEngine;

public class PRepositionChild : MonoBehaviour {

	void Reset(){
		Reposition ();
	}


	public void Reposition(){
		var listUIWidget = transform.GetComponentsInChildren<UIWidget> ();

		var myUiWidget = transform.GetComponent<UIWidget> ();

		float totalChildren = 0;

		foreach (var item in listUIWidget) {
			if(item != myUiWidget){
				totalChildren+=item.localSize.x;
			}
		}

		transform.localPosition = new Vector3 (-totalChildren*0.5f,0,0);
	}
}
