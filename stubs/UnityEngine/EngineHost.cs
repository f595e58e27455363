// Stand-in for the Unity engine (the player's side): the hooks through which host/ and tests/ drive the stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameStep = 1f / 30f;
		public static Action<string> BuildScene;				// called with the scene name after the old scene ended
		public static Func<string, Object> LoadAsset;			// Resources.Load for everything but TextAssets
		public static bool QuitRequested;
		public static Action<string> Log;						// notes: "OpenURL <url>", "Quit", exceptions
		internal static event Action Resetting;				// plug-ins clear their own state (e.g. live tweens)

		static string dataPath;
		public static string DataPath
		{
			get => dataPath ??= Environment.GetEnvironmentVariable("GAME_DATA_PATH")
				?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "spin-idle");
			set => dataPath = value;
		}

		// One frame: pending scene load, Start, Update, coroutines, LateUpdate, end-of-frame coroutines, destroys.
		public static void Step() => Engine.Step();

		public static void Run(float seconds)
		{
			double end = Engine.time + seconds;
			while (Engine.time < end - 1e-6) Engine.Step();
		}

		// Objects made between BeginScene and EndScene wake (Awake, OnEnable) only at EndScene, after being filled.
		public static void BeginScene() => Engine.Hold();

		public static void EndScene()
		{
			if (!Engine.Holding) return;
			Engine.Fill(Engine.HeldComponents.ToArray());
			Engine.Release();
		}

		// Gives each empty serialized reference field of the components under go a blank object (see Engine.Fill).
		public static void Fill(GameObject go) => Engine.Fill(go.GetComponentsInChildren<Component>(true));

		public static void SetMouse(bool held, Vector3 position)
		{
			Input.nextMouseHeld = held;
			Input.mousePos = position;
		}

		public static void SetTouches(params Touch[] touches) => Input.nextTouches = touches ?? new Touch[0];
		public static void PressKey(KeyCode key) => Input.nextKeys.Add(key);

		public static void SendApplicationPause(bool paused) => SendToActive("OnApplicationPause", paused, true);
		public static void SendApplicationQuit() => SendToActive("OnApplicationQuit", null, false);

		static void SendToActive(string message, object arg, bool withArg)
		{
			foreach (var b in Engine.behaviours.ToArray())
				if (b is MonoBehaviour m && !m.destroyed && m.awoken && m.go.activeInHierarchy) Engine.Send(m, message, arg, withArg);
		}

		public static IEnumerable<GameObject> Roots => Engine.objects.Where(g => !g.destroyed && !g.isAsset && g.transform.parent == null).ToArray();

		// Ends every object (DontDestroyOnLoad ones too), drops scheduled work, sets time to 0, rereads PlayerPrefs.
		public static void Reset()
		{
			foreach (var g in Roots) Engine.DestroyNow(g);
			Engine.Clear();
			Input.Clear();
			QuitRequested = false;
			PlayerPrefs.Reload();
			Resetting?.Invoke();
		}
	}
}
