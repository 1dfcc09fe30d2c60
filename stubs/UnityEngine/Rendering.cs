// Stand-in for the Unity engine (UnityEngine): renderers, materials, text, sound and art as plain data.
// Nothing is drawn or played; bounds follow the object's position and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		// For the host: the unscaled size of the art.
		public Vector3 size;

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds(transform.position, new Vector3(size.x * System.Math.Abs(s.x), size.y * System.Math.Abs(s.y), size.z * System.Math.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }

	public class Material
	{
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private Dictionary<string, float> floats = new Dictionary<string, float>();

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(1, 1, 1, 1);
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		// For the host.
		public float GetFloat(string propertyName)
		{
			float f;
			return floats.TryGetValue(propertyName, out f) ? f : 0;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 extents { get { return size * 0.5f; } }

		public bool Contains(Vector3 point)
		{
			Vector3 d = point - center, e = extents;
			return System.Math.Abs(d.x) <= e.x && System.Math.Abs(d.y) <= e.y && System.Math.Abs(d.z) <= e.z;
		}
	}

	public class SphereCollider : Component
	{
		public float radius = 0.5f;

		public Bounds bounds { get { return new Bounds(transform.position, new Vector3(2 * radius, 2 * radius, 2 * radius)); } }

		// Hits when the sphere meets the ray from its origin within maxDistance.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = ray.direction, toCentre = transform.position - ray.origin;
			if (dir.magnitude == 0) return false;
			float along = toCentre.x * dir.x + toCentre.y * dir.y + toCentre.z * dir.z;
			float miss = (toCentre - dir * along).magnitude;
			if (miss > radius) return false;
			float half = (float)System.Math.Sqrt(radius * radius - miss * miss);
			if (along + half < 0) return false;
			hitInfo.distance = System.Math.Max(0, along - half);
			return hitInfo.distance <= maxDistance;
		}
	}

	public struct RaycastHit
	{
		public float distance;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	// Plays its clip when enabled (play on awake) or on Play; a new clip or disabling stops it.
	public class AudioSource : Behaviour
	{
		private AudioClip current;
		// For the host.
		public bool isPlaying;

		public override bool enabled
		{
			get { return base.enabled; }
			set { isPlaying = value && current != null && (isPlaying || !base.enabled); base.enabled = value; }
		}

		public AudioClip clip
		{
			get { return current; }
			set { current = value; isPlaying = false; }
		}

		public void Play()
		{
			isPlaying = enabled && current != null;
		}
	}

	public class AudioClip : Object { }
	public class Font : Object { }

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class GUIStyle
	{
		public Font font;
		public TextAnchor alignment;
		public int fontSize;
	}

	public enum TextAnchor { UpperCenter }
	public enum ScreenOrientation { Portrait }
	public enum KeyCode { Escape }
}
