// Stand-in for Unity's physics: box colliders (3D and 2D) with real geometry from their transforms.
// A ray hits a collider only if the collider is on it; in each FixedUpdate step, overlapping
// colliders of which one is a trigger get OnTriggerEnter/OnTriggerStay/OnTriggerExit. Layers filter
// as in Unity; the layer names are the project's (see LayerMask).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin, m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }
	}

	/// <summary>
	/// Has no public collider, distance or point, unlike Unity's RaycastHit, so callers can't read
	/// hit details.
	/// </summary>
	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal float m_Distance;
	}

	public struct RaycastHit2D
	{
		internal Collider2D m_Collider;
		public Collider2D collider { get { return m_Collider; } }
	}

	public struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "GUI", "", "", "", "", "Map", "Capture" };

		int m_Mask;

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(s_Names, layerName);
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		internal abstract Bounds WorldBounds();
		internal abstract bool Cast(Vector3 origin, Vector3 direction, out float distance);
		internal bool Live { get { return enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds WorldBounds()
		{
			Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
				b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
			}
			return b;
		}

		internal override bool Cast(Vector3 origin, Vector3 direction, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(origin);
			return Physics.Slab(o, transform.InverseTransformPoint(origin + direction) - o, center - size * 0.5f, center + size * 0.5f, out distance) && distance > 0f;
		}
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset { get; set; }
		public Vector2 size { get; set; } = Vector2.one;

		// a 2D box is a box of endless depth; a zero direction asks whether the origin is inside
		internal bool Cast(Vector2 origin, Vector2 direction, out float distance)
		{
			float z = transform.position.z;
			Vector3 o = transform.InverseTransformPoint(new Vector3(origin.x, origin.y, z));
			Vector3 d = transform.InverseTransformPoint(new Vector3(origin.x + direction.x, origin.y + direction.y, z)) - o;
			Vector3 half = new Vector3(size.x * 0.5f, size.y * 0.5f, float.PositiveInfinity);
			return Physics.Slab(o, d, (Vector3)offset - half, (Vector3)offset + half, out distance);
		}
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

		// entry distance of a ray into an axis-aligned box (a parallel axis must already be inside)
		internal static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float enter)
		{
			enter = 0f;
			float exit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1E-12f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
				enter = Mathf.Max(enter, Mathf.Min(a, b));
				exit = Mathf.Min(exit, Mathf.Max(a, b));
				if (enter > exit) return false;
			}
			return true;
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Engine.EnumerateSceneObjects(typeof(Collider), false))
			{
				if (((Collider)o).enabled) list.Add((Collider)o);
			}
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			hitInfo.m_Distance = maxDistance;
			direction = direction.normalized;
			foreach (Collider c in LiveColliders())
			{
				float d;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Cast(origin, direction, out d) || d > hitInfo.m_Distance) continue;
				hitInfo.m_Collider = c;
				hitInfo.m_Distance = d;
			}
			return hitInfo.m_Collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}
		public static bool Raycast(Ray ray, float maxDistance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
		}

		// the trigger pass of a fixed step
		internal static void Step()
		{
			List<Collider> live = LiveColliders();
			Bounds[] bounds = new Bounds[live.Count];
			for (int i = 0; i < live.Count; i++) bounds[i] = live[i].WorldBounds();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					// Unity sends trigger messages only when one of the pair has a Rigidbody and
					// the shapes really overlap, but here no Rigidbody is needed. The test also
					// compares world axis-aligned bounds, which for a rotated box are wider than
					// the box.
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !bounds[i].Intersects(bounds[j])) continue;
					now.Add((a, b));
					string message = s_Touching.Contains((a, b)) || s_Touching.Contains((b, a)) ? "OnTriggerStay" : "OnTriggerEnter";
					Send(a, b, message);
				}
			}
			foreach ((Collider a, Collider b) in s_Touching)
			{
				if (!now.Contains((a, b)) && !now.Contains((b, a)) && a.Live && b.Live) Send(a, b, "OnTriggerExit");
			}
			s_Touching.Clear();
			s_Touching.UnionWith(now);
		}

		static void Send(Collider a, Collider b, string message)
		{
			if (a.Live && b.Live) Messages.Send(a.gameObject, message, b);
			if (a.Live && b.Live) Messages.Send(b.gameObject, message, a);
		}

		internal static void Reset() { s_Touching.Clear(); }
	}

	public static class Physics2D
	{
		static List<Collider2D> Cast(Vector2 origin, Vector2 direction, int layerMask)
		{
			List<KeyValuePair<float, Collider2D>> hits = new List<KeyValuePair<float, Collider2D>>();
			foreach (Object o in Engine.EnumerateSceneObjects(typeof(BoxCollider2D), false))
			{
				BoxCollider2D c = (BoxCollider2D)o;
				float d;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Cast(origin, direction.normalized, out d)) hits.Add(new KeyValuePair<float, Collider2D>(d, c));
			}
			hits.Sort((a, b) => a.Key.CompareTo(b.Key));
			return hits.ConvertAll(h => h.Value);
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) { return Cast(point, Vector2.zero, layerMask).ToArray(); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			List<Collider2D> hits = Cast(point, Vector2.zero, layerMask);
			return hits.Count > 0 ? hits[0] : null;
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			List<Collider2D> hits = Cast(origin, direction, ~4);
			return new RaycastHit2D { m_Collider = hits.Count > 0 ? hits[0] : null };
		}
	}
}
