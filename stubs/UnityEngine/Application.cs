// Stand-in for the Unity engine (Application, Screen, PlayerPrefs, GUI, attributes): PlayerPrefs kept in a text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41 }

	public static class Application
	{
		/// <summary>
		/// The call only sets the host's flag, logs and hands the quit to the host; Unity's player
		/// shuts itself down.
		/// </summary>
		public static void Quit() { EngineHost.QuitRequested = true; EngineHost.Log?.Invoke("Quit"); EngineHost.SendApplicationQuit(); }
		/// <summary>
		/// Opens nothing and only logs the address.
		/// </summary>
		public static void OpenURL(string url) => EngineHost.Log?.Invoke("OpenURL " + url);
		/// <summary>
		/// English whatever the device language, where Unity reports the device's setting.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static string persistentDataPath => EngineHost.DataPath;
	}

	public sealed class Screen
	{
		/// <summary>
		/// Fixed at 1080 x 1920 whatever the window or device, where Unity reports the current
		/// resolution.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// One line per key: type (i, f, s), key and value separated by tabs; \, tab and newline escaped.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, (char type, string value)> prefs = new Dictionary<string, (char, string)>();
		static string loadedFrom;

		static string FilePath => Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt");

		static Dictionary<string, (char type, string value)> Prefs
		{
			get { if (loadedFrom != EngineHost.DataPath) Reload(); return prefs; }
		}

		internal static void Reload()
		{
			prefs.Clear();
			loadedFrom = EngineHost.DataPath;
			if (!File.Exists(FilePath)) return;
			foreach (var line in File.ReadAllLines(FilePath))
			{
				var parts = line.Split('\t');
				if (parts.Length == 3 && parts[0].Length == 1) prefs[Unescape(parts[1])] = (parts[0][0], Unescape(parts[2]));
			}
		}

		static void Write()
		{
			Directory.CreateDirectory(EngineHost.DataPath);
			var sb = new StringBuilder();
			foreach (var p in Prefs) sb.Append(p.Value.type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value.value)).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Each set rewrites the whole file at once, where Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		static void Set(string key, char type, string value) { Prefs[key] = (type, value); Write(); }
		static string Get(string key, char type) => Prefs.TryGetValue(key, out var v) && v.type == type ? v.value : null;

		public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, 's', value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static void Save() => Write();
	}

	public sealed class GUI
	{
		public static bool Button(Rect position, string text) => false;	// nothing is drawn, nothing is clicked
	}

	public class PropertyAttribute : Attribute { }

	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }

	public class AnimationCurve
	{
		public readonly List<Keyframe> keys = new List<Keyframe>();	// host-facing
		public AnimationCurve(params Keyframe[] keys) { this.keys.AddRange(keys); }

		// Linear between keys; a curve without keys gives 0.
		public float Evaluate(float time)
		{
			if (keys.Count == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Count; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					// Keys carry no tangents here, so values between keys can differ from Unity's,
					// which curves between keys by their tangents.
					return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
				}
			return keys[keys.Count - 1].value;
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}
}
