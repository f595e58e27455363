using UnityEngine;

/// <summary>
/// Holds no fields and runs no logic beyond an empty Start.
/// </summary>
public class PSpriteResizeY : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}

}
