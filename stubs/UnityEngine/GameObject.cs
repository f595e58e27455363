// Stand-in for the Unity engine (UnityEngine.GameObject): components, activation, component search, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool selfActive = true, keepOnLoad, isAsset;
		readonly Transform tr;

		/// <summary>
		/// tag is a plain field here, so it accepts any string, while Unity throws when tag is set
		/// to a tag that the project does not define.
		/// </summary>
		public string tag = "Untagged";
		public int layer;	// host-facing: Physics2D masks test 1 << layer

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			objName = name;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			Engine.objects.Add(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && !dying && !destroyed && (tr.parent == null || tr.parent.go.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			Engine.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Engine.Attach(this, c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in comps) if (c is T t) return t;
			return default;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found, true);
			return found.Count > 0 ? found[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found, false);
			return found.ToArray();
		}

		// Depth first, the object itself first; inactive objects only when asked.
		static bool Collect<T>(GameObject g, bool includeInactive, List<T> found, bool firstOnly)
		{
			if (!includeInactive && !g.activeInHierarchy) return false;
			foreach (var c in g.comps)
				if (c is T t) { found.Add(t); if (firstOnly) return true; }
			foreach (var child in g.tr.children.ToArray())
				if (Collect(child.go, includeInactive, found, firstOnly)) return true;
			return false;
		}

		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour m) Engine.Send(m, methodName, value, true);
		}
	}
}
