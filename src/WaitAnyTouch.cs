/*
 * A yield instruction that resumes a coroutine on the frame the left mouse button goes down.
 */
using UnityEngine;

public class WaitAnyTouch : CustomYieldInstruction
{
	public WaitAnyTouch()
	{	
	}
	
	public override bool keepWaiting
	{
		get
		{
			return !Input.GetMouseButtonDown(0);
		}
	}
}
