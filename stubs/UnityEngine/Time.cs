// Stand-in for the Unity engine (UnityEngine.Time, Input, Touch, KeyCode): game time and the host's input for the frame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's time and input: each frame lasts the host's fixed step, and input the host
	/// sets before a frame becomes that frame's state when NextFrame runs.
	/// </summary>
	public static class Time
	{
		public static float time => (float)Engine.time;
		public static float deltaTime => EngineHost.FrameStep;
		public static float unscaledDeltaTime => EngineHost.FrameStep;
		public static float realtimeSinceStartup => (float)Engine.realtime;
		public static int frameCount => Engine.frame;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public Touch(TouchPhase phase, Vector2 position) { this.phase = phase; this.position = position; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		internal static bool mouseHeld, nextMouseHeld;
		static bool mouseDown, mouseUp;
		internal static Vector3 mousePos;
		internal static Touch[] nextTouches = new Touch[0];
		static Touch[] frameTouches = new Touch[0];
		internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();

		public static Vector3 mousePosition => mousePos;
		public static int touchCount => frameTouches.Length;
		public static Touch[] touches => (Touch[])frameTouches.Clone();
		/// <summary>
		/// Only button 0 can report a press here, while Unity also reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static bool GetKeyDown(KeyCode key) => frameKeys.Contains(key);

		// Start of a frame: what the host set since the last frame becomes this frame's input.
		internal static void NextFrame()
		{
			mouseDown = nextMouseHeld && !mouseHeld;
			mouseUp = !nextMouseHeld && mouseHeld;
			mouseHeld = nextMouseHeld;
			frameTouches = nextTouches;
			nextTouches = new Touch[0];
			frameKeys.Clear();
			frameKeys.UnionWith(nextKeys);
			nextKeys.Clear();
		}

		internal static void Clear()
		{
			mouseHeld = nextMouseHeld = mouseDown = mouseUp = false;
			mousePos = Vector3.zero;
			nextTouches = frameTouches = new Touch[0];
			nextKeys.Clear();
			frameKeys.Clear();
		}
	}
}
