/*
 * Rotates the object about spinAxis by spinSpeed degrees per second, each frame.
 */
using UnityEngine;

public class PSpin : MonoBehaviour {
	public float spinSpeed = 1f;
	public Vector3 spinAxis = Vector3.down;

	Transform tn;

	void Awake () {
		tn = transform;
	}

	void Update () {
		tn.Rotate(spinAxis, spinSpeed * Time.deltaTime);
	}
}
