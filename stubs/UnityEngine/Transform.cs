// Stands in for the Unity engine: UnityEngine.Transform (hierarchy; local and world position, rotation and scale kept consistent).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		Self
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		internal Transform() { }

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (value == m_parent)
					return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				bool was = gameObject.activeInHierarchy;
				Detach();
				if (value != null)
					AttachTo(value);
				position = pos;
				rotation = rot;
				Vector3 ps = m_parent != null ? m_parent.lossyScale : Vector3.one;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				PlayerLoop.ActiveChanged(gameObject, was);
			}
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		internal void AttachTo(Transform parent)
		{
			m_parent = parent;
			parent.m_children.Add(this);
		}

		internal void Detach()
		{
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = null;
		}

		internal Transform root { get { return m_parent == null ? this : m_parent.root; } }

		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		/// <summary>
		/// Walks a copy taken at the start, so reparenting children inside a foreach skips none,
		/// unlike Unity, whose enumerator indexes the live child list.
		/// </summary>
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		// a child by name, or a path "a/b"
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.m_children.Find(c => c.gameObject.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		internal Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>
		/// Multiplies scales per axis and ignores rotation, unlike Unity, whose lossyScale comes
		/// from the world matrix and differs under rotated, non-uniformly scaled parents.
		/// </summary>
		internal Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			return m_parent == null ? inParent : m_parent.TransformPoint(inParent);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition);
			return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? TransformDirection(translation) : translation);
		}

		// about an axis in local space
		public void Rotate(Vector3 axis, float angle)
		{
			m_localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis);
		}

		// about a world axis through a world point
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
