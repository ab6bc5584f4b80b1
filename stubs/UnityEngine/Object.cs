// Stands in for the Unity engine: UnityEngine.Object (fake null, Instantiate with inner references re-pointed, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;

		internal int m_instanceId = ++s_nextId;
		internal bool m_destroyed;
		internal bool m_keepOnLoad;
		internal string m_name = "";

		public string name
		{
			get { return this is Component c && c.m_gameObject != null ? c.m_gameObject.m_name : m_name; }
			set
			{
				if (this is Component c && c.m_gameObject != null)
					c.m_gameObject.m_name = value ?? "";
				else
					m_name = value ?? "";
			}
		}

		public int GetInstanceID() { return m_instanceId; }

		public override bool Equals(object other) { return (other == null || other is Object) && this == other as Object; }
		public override int GetHashCode() { return m_instanceId; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsDead(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		// a destroyed object equals null, as in Unity
		public static bool operator ==(Object a, Object b)
		{
			bool aDead = IsDead(a), bDead = IsDead(b);
			if (aDead || bDead)
				return aDead && bDead;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsDead(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsDead(obj))
				PlayerLoop.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (!IsDead(obj))
				PlayerLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsDead(target))
				return;
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.m_keepOnLoad = true;
			else
				target.m_keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			GameObject go = PlayerLoop.FindActive(o => o.GetComponent(type) != null);
			return go == null ? null : go.GetComponent(type);
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, (Vector3?)position, rotation); }

		static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsDead(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				// Other objects get a memberwise copy whose reference fields still point at the
				// original's data; Unity copies an asset through its serialized fields instead.
				Object copy = (Object)original.MemberwiseClone();
				copy.m_instanceId = ++s_nextId;
				copy.m_name = original.m_name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = Cloner.CloneTree(go, map);
			clone.m_name = go.m_name + "(Clone)";
			Transform t = clone.transform;
			t.m_localPosition = position ?? go.transform.position;
			t.m_localRotation = rotation ?? go.transform.rotation;
			t.m_localScale = go.transform.lossyScale;
			PlayerLoop.Instantiated(clone);
			return map[original];
		}

		// Copies a GameObject tree; fields that point inside the tree are re-pointed at the copies.
		static class Cloner
		{
			const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

			internal static GameObject CloneTree(GameObject go, Dictionary<Object, Object> map)
			{
				var pairs = new List<KeyValuePair<Object, Object>>();
				GameObject root = Copy(go, null, map, pairs);
				foreach (var p in pairs)
					Repoint(p.Value, map, new Dictionary<object, object>());
				return root;
			}

			static GameObject Copy(GameObject go, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Object, Object>> pairs)
			{
				var copy = new GameObject(go.m_name, go.m_activeSelf, go.m_tag, go.m_layer);
				map[go] = copy;
				foreach (Component c in go.m_components)
				{
					Component cc;
					if (c is Transform)
						cc = copy.transform;
					else
					{
						// Every field is copied, private and non-serialized ones too; Unity copies
						// only serialized fields and leaves the others at their initial values.
						cc = (Component)c.MemberwiseClone();
						cc.m_instanceId = ++s_nextId;
						cc.ResetEngineState();
						copy.Attach(cc);
						pairs.Add(new KeyValuePair<Object, Object>(c, cc));
					}
					map[c] = cc;
				}
				Transform t = copy.transform, ot = go.transform;
				t.m_localPosition = ot.m_localPosition;
				t.m_localRotation = ot.m_localRotation;
				t.m_localScale = ot.m_localScale;
				if (parent != null)
					t.AttachTo(parent);
				foreach (Transform child in ot.m_children.ToArray())
					Copy(child.gameObject, t, map, pairs);
				return copy;
			}

			static void Repoint(object obj, Dictionary<Object, Object> map, Dictionary<object, object> seen)
			{
				for (Type type = obj.GetType(); type != null && !IsEngineType(type); type = type.BaseType)
				{
					foreach (FieldInfo f in type.GetFields(Fields))
					{
						Type ft = f.FieldType;
						if (ft.IsPrimitive || ft.IsEnum || ft.IsValueType && IsEngineType(ft))
							continue;
						object v = f.GetValue(obj);
						object nv = Map(v, map, seen);
						if (!ReferenceEquals(v, nv))
							f.SetValue(obj, nv);
					}
				}
			}

			static bool IsEngineType(Type t) { return t == typeof(object) || t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine" || t.Assembly == typeof(object).Assembly; }

			// Unity objects in the tree become their copies; lists, arrays and the game's own serializable data are copied.
			static object Map(object v, Dictionary<Object, Object> map, Dictionary<object, object> seen)
			{
				if (v == null || v is string)
					return v;
				if (v is Object uo)
					return map.TryGetValue(uo, out Object c) ? c : v;
				// Delegates are kept and rebound to the copied targets; Unity does not serialize
				// delegate fields, so its copies do not carry them over.
				if (v is Delegate d)
					return Rebind(d, map);
				if (seen.TryGetValue(v, out object done))
					return done;
				Type t = v.GetType();
				if (t.IsArray)
				{
					var a = (Array)v;
					var na = (Array)a.Clone();
					seen[v] = na;
					for (int i = 0; i < na.Length; i++)
						na.SetValue(Map(a.GetValue(i), map, seen), i);
					return na;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					var nl = (IList)Activator.CreateInstance(t);
					seen[v] = nl;
					foreach (object e in (IList)v)
						nl.Add(Map(e, map, seen));
					return nl;
				}
				if (IsEngineType(t) || t.IsPrimitive || t.IsEnum || !t.IsValueType && ((t.Attributes & TypeAttributes.Serializable) == 0 || v is IEnumerable))
					return v;
				object copy = CloneObject(v);
				seen[v] = copy;
				Repoint(copy, map, seen);
				return copy;
			}

			static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			static object CloneObject(object v) { return s_memberwise.Invoke(v, null); }

			static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
			{
				Delegate result = null;
				foreach (Delegate one in d.GetInvocationList())
				{
					Delegate nd = one;
					if (one.Target is Object o && map.TryGetValue(o, out Object c))
						nd = Delegate.CreateDelegate(one.GetType(), c, one.Method);
					result = Delegate.Combine(result, nd);
				}
				return result;
			}
		}
	}
}
