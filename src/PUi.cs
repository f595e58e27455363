/*
 * Lazily created UI helper singleton parented under PCore. Creation loads the blind prefabs and
 * three UI sounds from Resources. The instance then plays those sounds, forwards back-key
 * registrations to PBackKey, and shows or hides blind overlays under a given parent, reusing one
 * that is already there before it instantiates a prefab.
 */
using UnityEngine;

public class PUi : MonoBehaviour {

	static PUi mIns							= null;
	public static PUi ins {
		get {
			if(mIns != null)
				return mIns;
			Create();
			return mIns;
		}
	}

	public static PUi Create()
	{
		if(mIns == null) {
			GameObject go		= new GameObject("PUi");
			go.transform.SetParent(PCore.ins.tn);
			mIns				= go.AddComponent<PUi>();
			Ready();
			mIns.LoadClickSound();

		}
		return mIns;
	}

	void OnDestroy()
	{
		if(mIns == this) {
			mIns		= null;
		}
	}

	// 클릭 사운드
	AudioClip _audioClick;
	AudioClip _audioMenuOpen;
	AudioClip _audioMenuClose;

	void LoadClickSound() {
		_audioClick = Resources.Load<AudioClip>( "Audio/click" );
		_audioMenuOpen = Resources.Load<AudioClip>( "Audio/menu_click" );
		_audioMenuClose = Resources.Load<AudioClip>( "Audio/window_close" );
	}
	public void PlayAudioClick() { PSoundManager.ins.PlayUiSound(_audioClick); }
	public void PlayAudioUiOpen() { PSoundManager.ins.PlayUiSound(_audioMenuOpen); }
	public void PlayAudioUiClose() { PSoundManager.ins.PlayUiSound(_audioMenuClose); }


    public static void ReadyPanel(GameObject go)
	{
		var uiPanel				= go.GetComponent<UIPanel>();
		uiPanel.renderQueue			= UIPanel.RenderQueue.StartAt;
		// Fixes the panel's render order at 3000 plus its depth, so depth 5 gives queue 3005. The
		// panel's first child is then activated.
		uiPanel.startingRenderQueue	= 3000 + uiPanel.depth;
		go.transform.GetChild(0).gameObject.SetActive(true);
	}

	public void BackKeyOn(System.Action on)
	{
		PBackKey.ins.AddOnClose(on);
	}
	public void BackKeyOff(System.Action on)
	{
		// Removal matches by delegate equality, so pass the same method and target that were given
		// to BackKeyOn.
		PBackKey.ins.RemoveOnClose(on);
	}

	public static void Ready() 
	{
		// Each prefab is loaded only while it is still null, so repeated calls reuse it.
		if(mResBackBlind == null) {
			mResBackBlind = Resources.Load<GameObject>("PUi/BackBlind");
		}
		if(mResFrontBlind == null) {
			mResFrontBlind = Resources.Load<GameObject>("PUi/FrontBlind");
		}
	}

	public static Vector3 GameWorldToUiWorld( Vector3 gameWorld)
	{
		// The screen point keeps its distance from the game camera as z, and the UI camera then
		// uses that as depth.
		Vector3 screen		= PGameCam.ins.cam.WorldToScreenPoint(gameWorld);
		Vector3 result		= PUiCam.ins.cam.ScreenToWorldPoint(screen);
		return result;
	}

#region blind
	static GameObject		mResBackBlind	= null;
	static GameObject		mResFrontBlind	= null;

	public void BackBlindOn(Transform parent, System.Action onTouch = null)
	{
		// The true flag also finds an inactive blind left by BackBlindOff, so each parent keeps
		// one instance.
		PUiBackBlind blind = parent.GetComponentInChildren<PUiBackBlind>(true);
		if(blind == null) {
			var go			= Instantiate(mResBackBlind);
			blind			= go.GetComponent<PUiBackBlind>();
			PUtil.InitTransform(blind.transform,parent);
		}
		// Each call replaces the previous touch handler, even with null.
		blind.onTouch			= onTouch;
		blind.Active(true);
	}

	public void BackBlindOff(Transform parent)
	{
		PUiBackBlind blind = parent.GetComponentInChildren<PUiBackBlind>(true);
		if(blind != null) {
			// Dropping the handler makes touches during the fade-out do nothing.
			blind.onTouch	= null;
			blind.Active(false);
		}
	}

	public void FrontBlindOn(Transform parent)
	{
		PUiFrontBlind blind			= parent.GetComponentInChildren<PUiFrontBlind>(true);
		if(blind == null) {
			var go					= Instantiate(mResFrontBlind);
			blind					= go.GetComponent<PUiFrontBlind>();
			PUtil.InitTransform(blind.transform, parent);
		}
		if(blind != null) {
			blind.Active(true);
		}
	}
	public void FrontBlindOff(Transform parent)
	{
		PUiFrontBlind blind		= parent.GetComponentInChildren<PUiFrontBlind>(true);
		blind.Active(false);
	}
#endregion
}
