/*
 * One shared particle system; Play moves it to a position and emits one particle there.
 */
using UnityEngine;

public class DeathPtc : MonoBehaviour {

	public static DeathPtc ins { get; private set; }

	ParticleSystem _ptc;
	Transform _tn;

	void Awake() {
		ins = this;
		_tn = transform;
		_ptc = GetComponent<ParticleSystem>();
	}

	void OnDestroy() {
		ins = null;
	}

	public void Play(Vector3 pos) {
		_tn.position = pos;
		_ptc.Emit(1);
	}
}
