// Stand-in for the Unity engine (renderers, camera, colliders, Physics2D, particles, audio): state only, no output.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;
		public Material material { get => mat ??= new Material(); set => mat = value; }
		public Material sharedMaterial { get => material; set => material = value; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer { }

	// Orthographic camera at its transform position looking along +z; screen 1080x1920 pixels.
	public class Camera : Behaviour
	{
		public int cullingMask { get; set; } = -1;
		public float orthographicSize { get; set; } = 9.6f;
		float aspect => (float)Screen.width / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * aspect;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * w, c.y + (p.y / Screen.height * 2 - 1) * h, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * aspect;
			return new Vector3(((p.x - c.x) / w + 1) / 2 * Screen.width, ((p.y - c.y) / h + 1) / 2 * Screen.height, p.z - c.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public class Collider2D : Behaviour
	{
		// Host-facing: the area hit tests find, in world units; default a 1x1 box centred on the transform.
		public Rect? hostBounds;
		internal Rect bounds
		{
			get
			{
				if (hostBounds.HasValue) return hostBounds.Value;
				Vector3 p = transform.position;
				return new Rect(p.x - 0.5f, p.y - 0.5f, 1, 1);
			}
		}
	}

	public static class Physics2D
	{
		// An enabled collider on an active object in one of the mask's layers whose bounds hold the area's centre.
		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask)
		{
			var point = (pointA + pointB) * 0.5f;
			Collider2D hit = null;
			foreach (var b in Engine.behaviours)
				if (b is Collider2D c && !c.destroyed && !c.go.isAsset && c.isActiveAndEnabled
					&& (layerMask & (1 << c.go.layer)) != 0 && c.bounds.Contains(point))
					hit = c;	// the last one made lies on top
			return hit;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public void Emit(int count) { }
		public void Stop() { }
	}

	public sealed class AudioSource : Behaviour
	{
		float endTime;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float pitch { get; set; } = 1;
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1;
		// Clips have no sound data: a play lasts one second.
		public bool isPlaying => clip != null && (loop ? endTime > 0 : Time.time < endTime);
		public void Play() { endTime = Time.time + 1; }
		public void Stop() { endTime = 0; }
		public void PlayOneShot(AudioClip c) { }
	}
}
