/*
 * Registers the UI root as ins on Awake and instantiates each preloads prefab under it, with its
 * transform reset and left inactive.
 */
using UnityEngine;

public class PUiRoot : MonoBehaviour {

	public		static PUiRoot 	ins { get; private set; }
	public		Transform		tn;
	public		UIRoot			uiRoot;
	public	GameObject[]		preloads;
	
	void Awake () {
		ins							= this;
		tn							= transform;
		uiRoot						= GetComponent<UIRoot>();
		PreLoadUis();
	}

	void OnDestroy()
	{
		if(ins == this) {
			ins					= null;
		}
	}

	void PreLoadUis()
	{
		foreach(var go in preloads) {
			var g					= Instantiate(go);
			g.transform.SetParent(transform);
			PUtil.InitTransform(g.transform);
			g.SetActive(false);
		}
	}
}
