// Stand-in for the Unity engine (Animator, Animation, clips and their events): plays a state by name for one clip length.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
		public float length { get; set; } = 1f;	// host-facing setter
		public AnimationEvent[] events => eventList.ToArray();
		public void AddEvent(AnimationEvent e) => eventList.Add(e);
	}

	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class RuntimeAnimatorController : Object
	{
		public readonly List<AnimationClip> clips = new List<AnimationClip>();	// host-facing
		public AnimationClip[] animationClips => clips.ToArray();
	}

	public struct AnimatorStateInfo
	{
		internal string fullName;
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool IsName(string name) => name == fullName || "Base Layer." + name == fullName;
	}

	public class Animator : Behaviour
	{

		string state;		// null: idle
		AnimationClip clip;
		float elapsed, length;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();

		// A trigger enters the state of that name: the controller's clip named like it (or "<part>_<name>"), or its
		// only clip; without a clip the state lasts 1 s.
		public void SetTrigger(string name) => Play(name);
		public void SetInteger(string name, int value) { }

		public void Play(string name)
		{
			var all = runtimeAnimatorController?.clips ?? new List<AnimationClip>();
			clip = all.FirstOrDefault(c => c.name == name) ?? all.FirstOrDefault(c => c.name.EndsWith("_" + name))
				?? (all.Count == 1 ? all[0] : null);
			state = clip != null ? clip.name : name;
			length = clip != null ? clip.length : 1f;
			elapsed = 0;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => state == null
			? new AnimatorStateInfo { fullName = "Base Layer.Idle", length = 0, normalizedTime = 1 }
			: new AnimatorStateInfo { fullName = "Base Layer." + state, length = length, normalizedTime = length > 0 ? elapsed / length : 1 };

		void Update()
		{
			if (state == null) return;
			float before = elapsed;
			elapsed += Time.deltaTime;
			bool last = elapsed >= length;
			// Events whose time passed in this frame are sent to every script on the object, SendMessage-style.
			if (clip != null)
				foreach (var e in clip.events)
					if (e.time >= before && (e.time < elapsed || last))
						foreach (var m in go.comps.OfType<MonoBehaviour>().ToArray()) Engine.Send(m, e.functionName);
			if (last) { state = null; clip = null; }
		}
	}

	public sealed class Animation : Behaviour
	{
		float left;
		public bool isPlaying => left > 0;
		public bool Play() => Play("default");
		public bool Play(string name) { left = 1f; return true; }
		void Update() { if (left > 0) left -= Time.deltaTime; }
	}
}
