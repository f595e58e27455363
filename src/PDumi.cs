/*
 * Removes its own GameObject immediately as soon as it wakes.
 */
using UnityEngine;

public class PDumi : MonoBehaviour {

	void Awake () {
        DestroyImmediate(gameObject);
	}
}
