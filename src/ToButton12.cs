/*
 * On Awake, also in edit mode, turns the object into a pressable button that scales to 1.2 on
 * press, adds a widget collider and a UIEventTrigger, then destroys this helper component.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ToButton12 : MonoBehaviour {
	void Awake () {
		UIButtonScale script = base.gameObject.GetComponent<UIButtonScale>();
		
		if (script == null)
		{
			script = base.gameObject.AddComponent<UIButtonScale>();
		}
		
		script.duration = 0.05f;
		script.hover = Vector3.one;
		script.pressed = new Vector3(1.2f, 1.2f, 1f);
		// Add a collider
		NGUITools.AddWidgetCollider(base.gameObject);
		// Ensure that the event trigger is present
		UIEventTrigger t = base.gameObject.GetComponent<UIEventTrigger>();
		if (t == null)
			t = base.gameObject.AddComponent<UIEventTrigger>();
		
		DestroyImmediate(this);
	}
}
