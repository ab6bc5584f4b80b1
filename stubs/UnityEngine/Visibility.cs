// Stands in for the Unity engine: OnBecameVisible / OnBecameInvisible, sent to the scripts of an object whose renderer comes into or leaves the main camera's view.
using System.Collections.Generic;

namespace UnityEngine
{
	static class Visibility
	{
		static readonly HashSet<Renderer> s_visible = new HashSet<Renderer>();

		// once a frame, after LateUpdate: a renderer on an active object is seen while its position is inside the main camera's view
		internal static void Step()
		{
			Camera camera = Camera.main;
			var seen = new HashSet<Renderer>();
			if (camera != null)
			{
				Vector3 c = camera.transform.position;
				float halfHeight = camera.orthographicSize, halfWidth = halfHeight * camera.aspect;
				foreach (Renderer r in PlayerLoop.ActiveComponents<Renderer>())
				{
					Vector3 p = r.transform.position;
					if (System.Math.Abs(p.x - c.x) <= halfWidth && System.Math.Abs(p.y - c.y) <= halfHeight)
						seen.Add(r);
				}
			}
			foreach (Renderer r in new List<Renderer>(s_visible))
				if (!seen.Contains(r))
				{
					s_visible.Remove(r);
					if (!r.m_destroyed)
						r.gameObject.SendToScripts("OnBecameInvisible", null);
				}
			foreach (Renderer r in seen)
				if (s_visible.Add(r))
					r.gameObject.SendToScripts("OnBecameVisible", null);
		}

		internal static void Reset() { s_visible.Clear(); }
	}
}
