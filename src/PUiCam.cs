/*
 * Registers the scene's UI camera as ins on Awake and keeps the camera's culling mask as the UI
 * layer mask.
 */
using UnityEngine;

public class PUiCam : MonoBehaviour {

	public	static	PUiCam 	ins 					{ get; private set; }
	public	Camera 			cam;
	LayerMask 				_uiLayer;

	void Awake () {
		ins		= this;
		_uiLayer	= cam.cullingMask;
	}

	void OnDestroy()
	{
		if(ins == this)
			ins		= null;
	}

	public bool IsUiTouch2D(Vector2 pos)	// 화면 position
	{
		Vector2 worldPos = cam.ScreenToWorldPoint(pos);
		// A zero-size area tests just the single point.
		Collider2D c = Physics2D.OverlapArea(worldPos, worldPos, _uiLayer);
		if(c != null)
			return true;
		return false;
	}
}
