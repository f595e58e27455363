/*
 * A component whose Start and Update are empty; it has no behaviour.
 */
using UnityEngine;

public class UiPoingPoingActive : MonoBehaviour 
{
	void Start () {
		
	}
	
	void Update () {
		
	}

}
