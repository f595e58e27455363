// Stand-in for the Unity engine (asset types and UnityEngine.Resources): text assets from files, blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset() { content = ""; }
		public TextAsset(string text) { content = text; }
		public string text => content;
	}

	public class AudioClip : Object { }
	public sealed class Sprite : Object { }
	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		// No rendering: a valid 1x1 transparent PNG.
		public byte[] EncodeToPNG() => Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public int renderQueue { get; set; } = 3000;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string name, Color value) => colors[name] = value;
		public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
	}

	public static class Resources
	{
		// TextAssets come from <output>/Resources/<path>.txt; everything else from the host (EngineHost.LoadAsset).
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				return File.Exists(file) ? (T)(Object)new TextAsset(File.ReadAllText(file)) { objName = Path.GetFileName(path) } : null;
			}
			if (EngineHost.LoadAsset?.Invoke(path) is T found)
			{
				if (found is GameObject template) MarkAsset(template);
				return found;
			}
			if (typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T).IsAbstract) return null;
			var blank = (T)Activator.CreateInstance(typeof(T), true);
			blank.objName = Path.GetFileName(path);
			return blank;
		}

		// A prefab's template is not part of the scene: not a root, never destroyed by a scene load.
		static void MarkAsset(GameObject g)
		{
			g.isAsset = true;
			foreach (var t in g.transform.children) MarkAsset(t.go);
		}
	}
}
