// Stands in for the Unity engine: colliders, Rigidbody, Collision, LayerMask and Physics (trigger enter/exit and OverlapSphere from world bounds).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// the world box
		public Bounds bounds { get { return WorldBounds(); } }

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		internal bool Live { get { return !m_destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		// the world box around the eight corners
		internal override Bounds WorldBounds()
		{
			Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3(((i & 1) == 0 ? -0.5f : 0.5f) * size.x, ((i & 2) == 0 ? -0.5f : 0.5f) * size.y, ((i & 4) == 0 ? -0.5f : 0.5f) * size.z);
				Vector3 p = transform.TransformPoint(center + corner);
				lo = new Vector3(System.Math.Min(lo.x, p.x), System.Math.Min(lo.y, p.y), System.Math.Min(lo.z, p.z));
				hi = new Vector3(System.Math.Max(hi.x, p.x), System.Math.Max(hi.y, p.y), System.Math.Max(hi.z, p.z));
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
	}

	public class Collision
	{
	}

	public struct LayerMask
	{
		static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }

		// a new name gets the next layer from 8 up
		public static int NameToLayer(string layerName)
		{
			// An unknown name is added and gets a new number here; Unity returns -1 for a layer
			// name that is not defined.
			int i = s_names.IndexOf(layerName);
			if (i >= 0)
				return i;
			s_names.Add(layerName);
			return s_names.Count - 1;
		}
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var hits = new List<Collider>();
			foreach (Collider c in AllLive())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				// Unity tests the collider's real shape; here the sphere is tested against the
				// axis-aligned world box, so a rotated box reaches farther at its corners.
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				float dx = Clamp(position.x, lo.x, hi.x) - position.x, dy = Clamp(position.y, lo.y, hi.y) - position.y, dz = Clamp(position.z, lo.z, hi.z) - position.z;
				if (dx * dx + dy * dy + dz * dz <= radius * radius)
					hits.Add(c);
			}
			return hits.ToArray();
		}

		static float Clamp(float v, float lo, float hi) { return v < lo ? lo : v > hi ? hi : v; }

		static List<Collider> AllLive() { return PlayerLoop.ActiveComponents<Collider>().FindAll(c => c.enabled); }

		// one fixed step: OnTriggerEnter for new overlaps, OnTriggerStay for lasting ones, OnTriggerExit for ended ones
		internal static void Step()
		{
			List<Collider> all = AllLive();
			Bounds[] bounds = all.ConvertAll(c => c.bounds).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Triggers fire here with no Rigidbody on either object; Unity sends trigger
					// messages only when at least one of the pair has a Rigidbody.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && bounds[i].Intersects(bounds[j]))
						now.Add((a, b));
				}
			foreach (var pair in new List<(Collider, Collider)>(s_touching))
				if (!now.Contains(pair))
				{
					s_touching.Remove(pair);
					if (pair.Item1.Live && pair.Item2.Live)
						Send(pair, "OnTriggerExit");
				}
			foreach (var pair in now)
			{
				if (!pair.Item1.Live || !pair.Item2.Live)
					continue;
				Send(pair, s_touching.Add(pair) ? "OnTriggerEnter" : "OnTriggerStay");
			}
		}

		static void Send((Collider, Collider) pair, string message)
		{
			pair.Item1.gameObject.SendToScripts(message, pair.Item2);
			if (pair.Item2.Live)
				pair.Item2.gameObject.SendToScripts(message, pair.Item1);
		}

		internal static void Reset() { s_touching.Clear(); }
	}
}
