// Stand-in for the Unity engine (UnityEngine.MonoBehaviour and the coroutine yield instructions).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Runs the routine at once up to its first yield; null (as in Unity) when the object is inactive.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException(nameof(routine));
			if (this == null || !gameObject.activeInHierarchy)
			{
				Engine.Note("Coroutine couldn't be started because the game object '" + name + "' is inactive");
				return null;
			}
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			Engine.coroutines.Add(co);
			Engine.Advance(co);
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this) routine.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var co in Engine.coroutines) if (co.owner == this) co.done = true;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int yieldFrame, endOfFrame;
		internal double waitUntil;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Like Unity's, an IEnumerator that keeps the coroutine waiting while keepWaiting is true.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		/// <summary>
		/// This ends up to 0.1 ms before the set time. Unity compares without that margin.
		/// </summary>
		public override bool keepWaiting => Time.realtimeSinceStartup < until - 1e-4f;
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => !predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => predicate();
	}
}
