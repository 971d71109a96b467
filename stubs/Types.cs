// Stand-in for Unity's value types, components and UI classes that the scripts use: plain data,
// nothing is drawn, simulated or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// This stub has no == operator, so tests compare with the field-by-field Equals, whereas
	/// Unity's Vector3 == compares with a small tolerance.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	/// <summary>
	/// Collider derives from Behaviour here, whereas Unity's Collider derives from Component.
	/// </summary>
	public class Collider : Behaviour { }

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	/// <summary>A contact, built by the host where physics would.</summary>
	public class Collision
	{
		public readonly Transform transform;
		public readonly Vector3 relativeVelocity;
		public Collision(Transform transform, Vector3 relativeVelocity) { this.transform = transform; this.relativeVelocity = relativeVelocity; }
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1);
	}

	public class MeshRenderer : Component
	{
		public Material material = new Material();
	}

	public class Projector : Behaviour { }

	public class AudioClip : Object { }

	/// <summary>Notes the clips it played instead of playing them.</summary>
	public class AudioSource : Behaviour
	{
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
		public float fillAmount = 1;
	}

	public class Text : Behaviour
	{
		public string text = string.Empty;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 delta;
	}

	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}
}
