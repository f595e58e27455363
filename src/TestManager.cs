/*
 * Draws a debug button in the top-left corner that starts the assigned Bombing with argument 1.
 */
using UnityEngine;

public class TestManager : MonoBehaviour 
{
	public Bombing bombing;
	void OnGUI()
	{
		if(GUI.Button(new Rect(0, 0, 100, 100), "play"))
		{
			bombing.Active(1);
		}
	}
}
