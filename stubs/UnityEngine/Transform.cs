// Stand-in for the Unity engine (UnityEngine.Transform): hierarchy and local/world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Transform: world position, rotation and scale are worked out on each read
	/// by walking up the parent chain.
	/// </summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTr;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>
		/// Multiplies scales per axis and ignores parent rotation, so it matches Unity's lossyScale
		/// only when no parent is rotated.
		/// </summary>
		internal Vector3 lossyScale => parentTr == null ? localScale : Vector3.Scale(parentTr.lossyScale, localScale);

		public Vector3 position
		{
			get => parentTr == null ? localPosition : parentTr.TransformPoint(localPosition);
			set => localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTr == null ? localRotation : parentTr.rotation * localRotation;
			set => localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
		}

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p) => Vector3.Scale(Inverse(lossyScale), Quaternion.Inverse(rotation) * (p - position));
		static Vector3 Inverse(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

		public Transform parent { get => parentTr; set => SetParent(value, true); }
		public Transform root => parentTr == null ? this : parentTr.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTr) return;
			for (var t = p; t != null; t = t.parentTr) if (t == this) return;	// would make a loop
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentTr?.children.Remove(this);
			parentTr = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = p == null ? scale : Vector3.Scale(scale, Inverse(p.lossyScale));
			}
			Engine.SyncTree(go);
		}

		// Path of child names separated by '/'; inactive children are found too.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.children) if (c.go.objName == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		public void Translate(Vector3 translation) => position += rotation * translation;
	}
}
