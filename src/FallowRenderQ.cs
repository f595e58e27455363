/*
 * On Awake, also in edit mode, sets the shared material's render queue to the panel's starting
 * queue plus interval.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FallowRenderQ : MonoBehaviour {
	public Renderer rdrSelf;
	public UIPanel uiPanel;
	public int interval = 1;

	void Awake () {
		rdrSelf.sharedMaterial.renderQueue = uiPanel.startingRenderQueue + interval;
	}
}
