/*
 * A yield instruction that resumes a coroutine on the frame the given key is first pressed.
 */
using UnityEngine;

public class WaitKeyDown : CustomYieldInstruction
{
	KeyCode mWaitKeyCode;

	public WaitKeyDown(KeyCode keyCode)
	{	
		this.mWaitKeyCode = keyCode;
	}
	
	public override bool keepWaiting
	{
		get
		{
			return !Input.GetKeyDown (this.mWaitKeyCode);
		}
	}
}
