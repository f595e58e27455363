// Stand-in for the Unity engine (the player loop): object registry, lifecycle messages, coroutines, destroy, clone, fill.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();	// live objects, creation order
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		// Components created while held get their first messages when the outermost hold is released.
		static readonly List<List<Component>> holds = new List<List<Component>>();
		internal static double time, realtime;
		internal static int frame;
		internal static bool inEndOfFrame;
		internal static string sceneToLoad;
		internal static readonly List<AsyncOperation> sceneOps = new List<AsyncOperation>();

		internal static void Note(string text)
		{
			if (EngineHost.Log != null) EngineHost.Log(text);
			else Console.Error.WriteLine(text);
		}

		// ---- lifecycle ----

		internal static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.comps.Add(c);
			if (c is Behaviour b) behaviours.Add(b);
			if (holds.Count > 0) { c.pending = true; holds[holds.Count - 1].Add(c); }
			else if (c is Behaviour b2) Sync(b2);
		}

		internal static void Hold() => holds.Add(new List<Component>());
		internal static bool Holding => holds.Count > 0;
		internal static List<Component> HeldComponents => holds[holds.Count - 1];

		internal static void Clear()
		{
			coroutines.Clear();
			destroyQueue.Clear();
			holds.Clear();
			sceneToLoad = null;
			sceneOps.Clear();
			behaviours.RemoveAll(b => b.destroyed);
			time = realtime = 0;
			frame = 0;
		}

		internal static void Release()
		{
			var list = holds[holds.Count - 1];
			holds.RemoveAt(holds.Count - 1);
			if (holds.Count > 0) { holds[holds.Count - 1].AddRange(list); return; }
			foreach (var c in list)
			{
				c.pending = false;
				if (c is Behaviour b) Sync(b);
			}
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's activity.
		internal static void Sync(Behaviour b)
		{
			if (b.pending || b.destroyed || b.go == null) return;
			bool active = !b.dying && b.go.activeInHierarchy;
			if (!active && b is MonoBehaviour m) m.StopAllCoroutines();
			if (active && !b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
				active = !b.dying && !b.destroyed && b.go.activeInHierarchy;
			}
			bool want = active && b.isEnabled;
			if (want == b.onEnableSent) return;
			b.onEnableSent = want;
			Send(b, want ? "OnEnable" : "OnDisable");
		}

		internal static void SyncTree(GameObject g)
		{
			foreach (var c in g.comps.ToArray()) if (c is Behaviour b) Sync(b);
			foreach (var t in g.transform.children.ToArray()) SyncTree(t.go);
		}

		// ---- messages by name (private methods too) ----

		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out var found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			MethodInfo noArg = null;
			for (var t = type; t != null && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethod) continue;
					int n = m.GetParameters().Length;
					if (withArg && n == 1) { found = m; break; }
					if (n == 0 && noArg == null) noArg = m;
				}
			found ??= noArg;
			methods[(type, name, withArg)] = found;
			return found;
		}

		internal static void Send(Object target, string name, object arg = null, bool withArg = false) =>
			Call(target, FindMethod(target.GetType(), name, withArg), arg);

		static void Call(Object target, MethodInfo m, object arg = null)
		{
			if (m == null) return;
			object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
			try
			{
				if (m.Invoke(target, args) is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Note("Exception in " + target.GetType().Name + "." + m.Name + ": " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
			}
		}

		// The frame messages of a class, looked up once.
		internal sealed class FrameMessages { internal MethodInfo start, update, lateUpdate; }
		static readonly Dictionary<Type, FrameMessages> frameMessages = new Dictionary<Type, FrameMessages>();

		static FrameMessages MessagesOf(Behaviour b)
		{
			if (b.messages != null) return b.messages;
			var t = b.GetType();
			if (!frameMessages.TryGetValue(t, out var fm))
				frameMessages[t] = fm = new FrameMessages { start = FindMethod(t, "Start", false), update = FindMethod(t, "Update", false), lateUpdate = FindMethod(t, "LateUpdate", false) };
			return b.messages = fm;
		}

		// ---- frame loop ----

		internal static void Step()
		{
			frame++;
			// Game time and real time both move by the host's fixed step each frame, with no wall
			// clock behind them, unlike Unity, whose realtimeSinceStartup follows the real clock.
			time += EngineHost.FrameStep;
			realtime += EngineHost.FrameStep;
			Input.NextFrame();
			ProcessDestroyQueue();
			if (sceneToLoad != null) LoadScene();
			behaviours.RemoveAll(b => b.destroyed);
			var all = behaviours.ToArray();
			foreach (var b in all)
				if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled) { b.started = true; Call(b, MessagesOf(b).start); }
			foreach (var b in all)
				if (b.started && MessagesOf(b).update != null && !b.destroyed && b.isActiveAndEnabled) Call(b, b.messages.update);
			RunCoroutines(false);
			foreach (var b in all)
				if (b.started && MessagesOf(b).lateUpdate != null && !b.destroyed && b.isActiveAndEnabled) Call(b, b.messages.lateUpdate);
			inEndOfFrame = true;
			RunCoroutines(true);
			inEndOfFrame = false;
			ProcessDestroyQueue();
		}

		static void LoadScene()
		{
			string name = sceneToLoad;
			var ops = sceneOps.ToArray();
			sceneToLoad = null;
			sceneOps.Clear();
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad && !g.isAsset) DestroyNow(g);
			EngineHost.BuildScene?.Invoke(name);
			foreach (var op in ops) op.done = true;
		}

		// ---- coroutines ----

		// Runs a coroutine until it yields something to wait for, or ends. Nested IEnumerators run to their end first.
		internal static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; break; }
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex)
				{
					Note("Exception in coroutine of " + co.owner.GetType().Name + ": " + ex);
					co.done = true;
					break;
				}
				if (co.done) break;
				if (!more) { co.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.wait = y;
				co.yieldFrame = frame;
				co.endOfFrame = inEndOfFrame ? frame + 1 : frame;
				if (y is WaitForSeconds w) co.waitUntil = time + w.seconds;
				break;
			}
		}

		static bool Ready(Coroutine co, bool endOfFramePhase)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFramePhase && frame >= co.endOfFrame;
			if (endOfFramePhase || frame <= co.yieldFrame) return false;
			switch (w)
			{
				case null: return true;
				case WaitForSeconds _: return time >= co.waitUntil - 1e-6;
				case Coroutine c: return c.done;
				case AsyncOperation op: return op.isDone;
			}
			// Unity resumes after one frame on any object it does not know; here a bool property
			// named isDone, IsDone or IsComplete, when the type has one, is also waited on.
			var t = w.GetType();	// any other instruction that tells when it is done
			var p = t.GetProperty("isDone") ?? t.GetProperty("IsDone") ?? t.GetProperty("IsComplete");
			return p == null || p.PropertyType != typeof(bool) || (bool)p.GetValue(w);
		}

		static void RunCoroutines(bool endOfFramePhase)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (Ready(co, endOfFramePhase)) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object o)
		{
			if (!(o is null) && !o.destroyed && !destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		static void ProcessDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				var o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed || o.dying) return;
			if (o is GameObject go)
			{
				var tree = new List<GameObject>();
				Subtree(go, tree);
				foreach (var g in tree) g.dying = true;
				SyncTree(go);	// OnDisable, coroutines stop
				foreach (var g in tree)
					foreach (var c in g.comps.ToArray())
						if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
				foreach (var g in tree)
				{
					g.destroyed = true;
					foreach (var c in g.comps) c.destroyed = true;
				}
				go.transform.parent?.children.Remove(go.transform);
				objects.RemoveAll(g => g.destroyed);
			}
			else if (o is Transform) Note("Can't destroy Transform component of " + o.name);
			else if (o is Component c)
			{
				c.dying = true;
				if (c is Behaviour b) { Sync(b); if (b.awoken) Send(b, "OnDestroy"); }
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Subtree(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (var t in g.transform.children) Subtree(t.go, into);
		}

		// ---- Instantiate ----

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null)
			{
				// Assets are copied one level deep, so lists and tables inside, such as a
				// material's colour table, stay shared with the original, where Unity's copy gets
				// its own.
				var copy = (Object)memberwiseClone.Invoke(original, null);
				copy.objName = original.objName + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			Hold();
			var root = CloneTree(src, map);
			root.objName = src.objName + "(Clone)";
			if (src.isAsset) root.selfActive = true;	// a prefab's template is kept inactive only so that it never wakes
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			if (parent != null) root.transform.SetParent(parent, false);
			else if (src.transform.parent != null)
			{
				root.transform.localPosition = src.transform.position;
				root.transform.localRotation = src.transform.rotation;
			}
			Release();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.objName) { tag = src.tag, layer = src.layer, selfActive = src.selfActive };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (var c in src.comps)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(g, copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children.ToArray())
				CloneTree(child.go, map).transform.SetParent(g.transform, false);
			return g;
		}

		// Copies what Unity would serialize: public or [SerializeField] fields of the game's classes; for the
		// stand-ins' own classes every plain-data field. References into the original hierarchy point into the clone.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).isEnabled = fb.isEnabled;
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool standIn = t.Assembly == typeof(Engine).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f, standIn)) f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
		}

		internal static bool Serialized(FieldInfo f, bool standIn)
		{
			Type t = f.FieldType;
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(t)) return false;
			bool data = t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
				|| (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
			if (standIn) return data;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && (data || t.IsDefined(typeof(SerializableAttribute), false));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
					return arr;
				case IList list when v.GetType().IsGenericType:
					var copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (var item in list) copy.Add(CopyValue(item, map));
					return copy;
			}
			// A [Serializable] class or struct is copied one level deep: lists or arrays inside it
			// stay shared with the original and Object references inside it are not redirected
			// into the clone, where Unity's copy is full.
			return v.GetType().IsValueType ? v : memberwiseClone.Invoke(v, null);
		}

		// ---- filling serialized fields of objects the host names ----

		internal static void Fill(IEnumerable<Component> comps)
		{
			Hold();
			foreach (var c in comps) FillComponent(c, 0);
			Release();
		}

		static void FillComponent(Component c, int depth)
		{
			if (depth >= 3 || c.destroyed) return;
			for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.GetValue(c) != null) continue;
					// Only Object arrays, Object lists, Object references and curves are filled; a
					// null string, an array or list of other elements or a [Serializable] class
					// stays null, where Unity would give an empty string, an empty collection or a
					// new instance.
					Type ft = f.FieldType;
					if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
						f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
						f.SetValue(c, Activator.CreateInstance(ft));
					else if (typeof(Object).IsAssignableFrom(ft))
						f.SetValue(c, MakeFor(c, f.Name, ft, depth));
					else if (ft == typeof(AnimationCurve))
						f.SetValue(c, new AnimationCurve());	// Unity never leaves a serialized curve null
				}
		}

		/// <summary>
		/// Unity leaves an unassigned reference null; here it gets a new asset of that type, a
		/// component the scene already holds, or a new child object carrying a new component filled
		/// in turn, three levels at most, while Object itself and abstract types stay null.
		/// </summary>
		static Object MakeFor(Component owner, string name, Type type, int depth)
		{
			if (type == typeof(Object) || type.IsAbstract) return null;
			if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
			{
				var asset = (Object)Activator.CreateInstance(type, true);
				asset.objName = name;
				return asset;
			}
			// The game's own singletons are shared: a field of such a type gets the scene's object.
			if (typeof(Component).IsAssignableFrom(type) && type.Assembly != typeof(Engine).Assembly)
				foreach (var g in objects)
					if (!g.destroyed && !g.isAsset)
						foreach (var comp in g.comps) if (type.IsInstanceOfType(comp)) return comp;
			var child = new GameObject(name);
			child.transform.SetParent(owner.transform, false);
			if (type == typeof(GameObject)) return child;
			if (type == typeof(Transform)) return child.transform;
			var made = child.AddComponent(type);
			FillComponent(made, depth + 1);
			return made;
		}
	}
}
