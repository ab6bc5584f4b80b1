// Stands in for HOTween 1.x's tween objects: IHOTweenComponent, ABSTweenComponent (loops, Play, Kill), Tweener (a target's named properties or fields: float, Vector2, Vector3, Color) and Sequence (Append).
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Tweens are run through Step, which HOTween.Tick calls: it waits out the delay, reads the
	/// start values once through Startup, then writes eased values with Apply until its loops end.
	/// Unlike HOTween, a Sequence here offers only Append, with no Insert, Prepend or intervals.
	/// </summary>
	public interface IHOTweenComponent
	{
	}

	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		int m_loops = 1;
		LoopType m_loopType = LoopType.Restart;
		internal float m_duration;
		internal float m_delay;
		internal float m_elapsed;
		internal bool m_started;
		internal bool m_paused;
		internal bool m_killed;
		internal bool m_inSequence;
		internal UpdateType m_updateType = UpdateType.Update;
		internal TweenDelegate.TweenCallback m_onComplete;
		internal TweenDelegate.TweenCallbackWParms m_onCompleteWParms;
		internal object[] m_onCompleteParms;

		// -1 loops forever
		public int loops { get { return m_loops; } set { m_loops = value; } }
		public LoopType loopType { get { return m_loopType; } set { m_loopType = value; } }

		public void Play() {
			m_paused = false;
		}

		public void Kill() {
			m_killed = true;
			HOTween.Remove(this);
		}

		internal float FullDuration { get { return m_delay + m_duration * Math.Max(1, m_loops); } }

		internal void Step(float deltaTime) {
			if (m_paused || m_killed)
				return;
			m_elapsed += deltaTime;
			if (m_elapsed < m_delay)
				return;
			if (TargetDestroyed) {
				m_killed = true;
				return;
			}
			if (!m_started) {
				m_started = true;
				Startup();
			}
			float time = m_elapsed - m_delay;
			bool done = m_loops >= 0 && time >= m_duration * Math.Max(1, m_loops);
			int cycle = done ? Math.Max(1, m_loops) - 1 : (m_duration > 0 ? (int)(time / m_duration) : 0);
			float position = done || m_duration <= 0 ? 1 : (time - cycle * m_duration) / m_duration;
			// Only YoyoInverse turns every second loop back in this stub, so LoopType.Yoyo repeats
			// like Restart, while HOTween plays Yoyo loops forward and then back.
			Apply(position, m_loopType == LoopType.YoyoInverse && cycle % 2 == 1);
			if (done) {
				m_killed = true;
				OnCompleted();
			}
		}

		internal void OnCompleted() {
			if (m_onComplete != null)
				m_onComplete();
			if (m_onCompleteWParms != null)
				m_onCompleteWParms(new TweenEvent(m_onCompleteParms));
		}

		internal abstract void Startup();
		// position 0..1 within one loop; backwards: the way back of a YoyoInverse loop, eased as the way out
		internal abstract void Apply(float position, bool backwards);
		internal abstract bool HasTarget(object target);
		internal abstract int KillTarget(object target);
		internal abstract bool TargetDestroyed { get; }
	}

	public class Tweener : ABSTweenComponent
	{
		class PropTween
		{
			public PropertyInfo property;
			public FieldInfo field;
			public object value;
			public bool isRelative;
			public object start;
			public object end;
		}

		internal object m_target;
		EaseType m_ease;
		List<PropTween> m_props = new List<PropTween>();

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom) {
			m_target = target;
			m_duration = duration;
			m_delay = parms.m_delay;
			m_ease = parms.m_ease;
			m_updateType = parms.m_updateType;
			m_onComplete = parms.m_onComplete;
			m_onCompleteWParms = parms.m_onCompleteWParms;
			m_onCompleteParms = parms.m_onCompleteParms;
			Type type = target.GetType();
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			foreach (TweenParms.PropParm parm in parms.m_props) {
				PropTween prop = new PropTween { value = parm.value, isRelative = parm.isRelative };
				prop.property = type.GetProperty(parm.name, flags);
				if (prop.property == null)
					prop.field = type.GetField(parm.name, flags);
				if (prop.property == null && prop.field == null) {
					Debug.LogWarning("HOTween: " + type.Name + " has no property or field \"" + parm.name + "\"");
					continue;
				}
				m_props.Add(prop);
			}
			// a From tween jumps to its start at once and goes back to where the target is now
			if (isFrom) {
				m_started = true;
				foreach (PropTween prop in m_props) {
					prop.end = Get(prop);
					prop.start = prop.isRelative ? Add(prop.end, prop.value) : Convert(prop.value, prop.end);
					Set(prop, prop.start);
				}
				HOTween.Overwrite(this);
			}
			HOTween.Add(this);
		}

		internal override void Startup() {
			foreach (PropTween prop in m_props) {
				prop.start = Get(prop);
				prop.end = prop.isRelative ? Add(prop.start, prop.value) : Convert(prop.value, prop.start);
			}
			if (!m_inSequence)
				HOTween.Overwrite(this);
		}

		// drops the properties the newer tweener moves; with none left it dies without its callbacks
		internal void GiveUp(Tweener newer) {
			m_props.RemoveAll(prop => newer.m_props.Exists(other => other.property == prop.property && other.field == prop.field));
			if (m_props.Count == 0)
				m_killed = true;
		}

		internal override void Apply(float position, bool backwards) {
			float t = Ease.Evaluate(m_ease, position);
			foreach (PropTween prop in m_props)
				Set(prop, backwards ? Lerp(prop.end, prop.start, t) : Lerp(prop.start, prop.end, t));
		}

		internal void Complete() {
			if (!m_started) {
				m_started = true;
				Startup();
			}
			Apply(1, loopType == LoopType.YoyoInverse && loops % 2 == 0);
			m_killed = true;
			OnCompleted();
		}

		internal override bool HasTarget(object target) {
			return m_target == target;
		}

		internal override int KillTarget(object target) {
			if (m_target != target)
				return 0;
			Kill();
			return 1;
		}

		internal override bool TargetDestroyed {
			get { return m_target == null || m_target is UnityEngine.Object unityObject && unityObject == null; }
		}

		object Get(PropTween prop) {
			return prop.property != null ? prop.property.GetValue(m_target, null) : prop.field.GetValue(m_target);
		}

		void Set(PropTween prop, object value) {
			if (prop.property != null)
				prop.property.SetValue(m_target, value, null);
			else
				prop.field.SetValue(m_target, value);
		}

		// the end value in the property's own type (a float property may be given an int)
		static object Convert(object value, object like) {
			if (like is float && !(value is float))
				return System.Convert.ToSingle(value);
			return value;
		}

		/// <summary>
		/// This stub can tween only float, Vector2, Vector3 and Color, and any other type throws,
		/// while HOTween also tweens types such as int, Quaternion and Rect through its plugins.
		/// </summary>
		static object Add(object a, object b) {
			if (a is float) return (float)a + System.Convert.ToSingle(b);
			if (a is Vector2) { Vector2 u = (Vector2)a, v = (Vector2)b; return new Vector2(u.x + v.x, u.y + v.y); }
			if (a is Vector3) { Vector3 u = (Vector3)a, v = (Vector3)b; return new Vector3(u.x + v.x, u.y + v.y, u.z + v.z); }
			if (a is Color) { Color u = (Color)a, v = (Color)b; return new Color(u.r + v.r, u.g + v.g, u.b + v.b, u.a + v.a); }
			throw new NotSupportedException("HOTween: cannot tween a " + a.GetType().Name);
		}

		// unclamped: back and bounce eases overshoot
		static object Lerp(object a, object b, float t) {
			if (a is float) return (float)a + ((float)b - (float)a) * t;
			if (a is Vector2) { Vector2 u = (Vector2)a, v = (Vector2)b; return new Vector2(u.x + (v.x - u.x) * t, u.y + (v.y - u.y) * t); }
			if (a is Vector3) { Vector3 u = (Vector3)a, v = (Vector3)b; return new Vector3(u.x + (v.x - u.x) * t, u.y + (v.y - u.y) * t, u.z + (v.z - u.z) * t); }
			if (a is Color) { Color u = (Color)a, v = (Color)b; return new Color(u.r + (v.r - u.r) * t, u.g + (v.g - u.g) * t, u.b + (v.b - u.b) * t, u.a + (v.a - u.a) * t); }
			throw new NotSupportedException("HOTween: cannot tween a " + a.GetType().Name);
		}
	}

	// created paused, as in HOTween: Play starts it
	public class Sequence : ABSTweenComponent
	{
		class Item
		{
			public ABSTweenComponent tween;
			public float start;
		}

		List<Item> m_items = new List<Item>();

		public Sequence() {
			m_paused = true;
			HOTween.Add(this);
		}

		// the tween leaves the engine's own list and plays from the end of the sequence; returns the new duration
		public float Append(IHOTweenComponent twMember) {
			ABSTweenComponent tween = (ABSTweenComponent)twMember;
			HOTween.Remove(tween);
			tween.m_inSequence = true;
			m_items.Add(new Item { tween = tween, start = m_duration });
			m_duration += tween.FullDuration;
			return m_duration;
		}

		internal override void Startup() {
		}

		internal override void Apply(float position, bool backwards) {
			float time = (backwards ? 1 - position : position) * m_duration;
			foreach (Item item in m_items.ToArray()) {
				ABSTweenComponent tween = item.tween;
				float local = time - item.start - tween.m_delay;
				if (local < 0)
					continue;
				if (tween.TargetDestroyed) {
					m_items.Remove(item);
					continue;
				}
				if (!tween.m_started) {
					tween.m_started = true;
					tween.Startup();
				}
				float fraction = tween.m_duration > 0 ? Math.Min(1, Math.Max(0, local / tween.m_duration)) : 1;
				tween.Apply(backwards ? 1 - fraction : fraction, backwards);
			}
		}

		internal override bool HasTarget(object target) {
			foreach (Item item in m_items)
				if (item.tween.HasTarget(target))
					return true;
			return false;
		}

		// the target's tweens leave the sequence, the rest plays on
		internal override int KillTarget(object target) {
			return m_items.RemoveAll(item => item.tween.HasTarget(target));
		}

		internal override bool TargetDestroyed { get { return false; } }
	}
}
