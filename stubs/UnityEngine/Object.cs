// Stand-in for the Unity engine (UnityEngine.Object, Component, Behaviour): fake-null equality, Instantiate, Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object base classes: a destroyed object compares equal to null, and a
	/// component's name, tag and lookups go through its game object.
	/// </summary>
	public class Object
	{
		internal string objName = "";
		internal bool destroyed;	// gone: compares equal to null
		internal bool dying;		// being destroyed: counts as inactive

		public string name
		{
			get => this is Component c && c.go != null ? c.go.objName : objName;
			set { if (this is Component c && c.go != null) c.go.objName = value; else objName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o) || o is null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);
		public static void Destroy(Object obj) => Engine.QueueDestroy(obj);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Marks the root as kept even when called on a child object, whereas Unity keeps only
			// root objects and warns otherwise.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool pending;	// created while the scene is being built: no messages yet

		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true, awoken, onEnableSent, started;
		internal Engine.FrameMessages messages;

		public bool enabled
		{
			get => isEnabled;
			set { if (isEnabled == value) return; isEnabled = value; Engine.Sync(this); }
		}
		public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;
	}
}
