/*
 * Scales this object toward 1 while the grandparent SpinObject's speed rate exceeds 0.95, and
 * toward 0 otherwise, at one unit per second.
 */
using UnityEngine;

public class SpinKnife : MonoBehaviour {
	
	Transform _tn;
	SpinObject _spinObject;
	public float _curScale;

	void Awake ()
	{
		_tn = transform;
		_spinObject = transform.parent.parent.GetComponent<SpinObject> ();
	}

	void Update ()
	{
		if (_spinObject.spinSpeedRate > 0.95f)
		{
			_curScale += Time.deltaTime * 1f;
		}
		else
		{
			_curScale -= Time.deltaTime * 1f;
		}

		_curScale = Mathf.Clamp (_curScale, 0f, 1f);
		_tn.localScale = new Vector3 (_curScale, _curScale, 1.0f);
	}
}
