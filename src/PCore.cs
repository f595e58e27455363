/*
 * Lazily created singleton whose GameObject survives scene loads. tn is set right after creation
 * so that other singletons can parent themselves under it.
 */
using UnityEngine;

public class PCore : MonoBehaviour {
	private	static	PCore 			_ins 					= null;
	
	public	Transform				tn;

	public static PCore ins
	{
		get
		{
			if(_ins != null)
				return _ins;

			GameObject go = new GameObject("PCore");
			DontDestroyOnLoad(go);
			_ins = go.AddComponent<PCore>();
			_ins.Initialize();
			return _ins;
		}
	}

	void Initialize()
	{
		tn = transform;
	}

	void OnDestroy()
	{
		if(_ins == this) {
			_ins = null;
		}

	}
}
