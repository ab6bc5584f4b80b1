// Stands in for iTween: a component on the moved GameObject; ValueTo sends its by-name onupdate/oncomplete messages, MoveTo/ScaleTo move the transform, FloatUpdate eases a number.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	// easeOutExpo is iTween's default
	public enum EaseType { easeOutExpo, easeInOutSine }

	enum Kind { Value, Move, Scale }

	static List<iTween> s_tweens = new List<iTween>();

	Kind m_kind;
	Hashtable m_args;
	object m_from, m_to;
	float m_time, m_delay, m_elapsed;
	EaseType m_ease;
	bool m_begun, m_stopped;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args) {
		Launch(target, Kind.Value, args);
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, Kind.Move, args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) {
		Launch(target, Kind.Scale, Hash("scale", scale, "time", time));
	}

	public static int Count(GameObject target) {
		int count = 0;
		foreach (iTween tween in Running())
			if (tween.gameObject == target)
				count++;
		return count;
	}

	public static void Stop(GameObject target) {
		foreach (iTween tween in Running())
			if (tween.gameObject == target)
				tween.Finish();
	}

	// current moves toward target by speed times the frame's part of the gap
	public static float FloatUpdate(float current, float target, float speed) {
		float diff = target - current;
		current += (diff * speed) * Time.deltaTime;
		return current;
	}

	static List<iTween> Running() {
		s_tweens.RemoveAll(tween => tween == null || tween.m_stopped);
		return new List<iTween>(s_tweens);
	}

	// keys are case-blind, as in iTween; a new move or scale replaces the running one of its kind
	static void Launch(GameObject target, Kind kind, Hashtable args) {
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry entry in args)
			clean[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		if (kind != Kind.Value)
			foreach (iTween running in Running())
				if (running.gameObject == target && running.m_kind == kind)
					running.Finish();
		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_args = clean;
		// Only time, delay, easetype and the callback keys are read; iTween's speed, looptype and
		// other keys are ignored here, so each tween runs once over its time.
		tween.m_time = clean.ContainsKey("time") ? Convert.ToSingle(clean["time"]) : 1;
		tween.m_delay = clean.ContainsKey("delay") ? Convert.ToSingle(clean["delay"]) : 0;
		object ease = clean["easetype"];
		tween.m_ease = ease is EaseType ? (EaseType)ease : ease != null ? (EaseType)Enum.Parse(typeof(EaseType), ease.ToString()) : EaseType.easeOutExpo;
		s_tweens.Add(tween);
	}

	void Update() {
		if (m_stopped)
			return;
		m_elapsed += Time.deltaTime;
		if (m_elapsed < m_delay)
			return;
		if (!m_begun) {
			m_begun = true;
			Begin();
		}
		float position = m_time > 0 ? Math.Min(1, (m_elapsed - m_delay) / m_time) : 1;
		object value = Lerp(m_from, m_to, Evaluate(position));
		// Move and scale tweens send no onupdate here and no tween sends onstart, unlike iTween,
		// which sends both for every kind.
		if (m_kind == Kind.Move)
			transform.position = (Vector3)value;
		else if (m_kind == Kind.Scale)
			transform.localScale = (Vector3)value;
		else
			Send("onupdate", "onupdatetarget", value);
		if (position >= 1) {
			Finish();
			Send("oncomplete", "oncompletetarget", m_args["oncompleteparams"]);
		}
	}

	// start values are taken once the delay is over
	void Begin() {
		if (m_kind == Kind.Move) {
			Vector3 from = transform.position, to = from;
			// Only a Vector3 position works here; iTween also accepts a Transform, which this cast
			// rejects.
			if (m_args.ContainsKey("position")) to = (Vector3)m_args["position"];
			if (m_args.ContainsKey("x")) to.x = Convert.ToSingle(m_args["x"]);
			if (m_args.ContainsKey("y")) to.y = Convert.ToSingle(m_args["y"]);
			if (m_args.ContainsKey("z")) to.z = Convert.ToSingle(m_args["z"]);
			m_from = from;
			m_to = to;
		}
		else if (m_kind == Kind.Scale) {
			m_from = transform.localScale;
			m_to = m_args["scale"];
		}
		else {
			m_from = m_args["from"];
			m_to = m_args["to"];
		}
	}

	void Send(string methodKey, string targetKey, object value) {
		string method = m_args[methodKey] as string;
		if (string.IsNullOrEmpty(method))
			return;
		GameObject target = m_args[targetKey] as GameObject;
		if (target == null)
			target = gameObject;
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	void Finish() {
		m_stopped = true;
		Destroy(this);
	}

	float Evaluate(float t) {
		if (m_ease == EaseType.easeInOutSine)
			return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
		return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
	}

	static object Lerp(object a, object b, float t) {
		if (a is float) return (float)a + (Convert.ToSingle(b) - (float)a) * t;
		if (a is Vector3) { Vector3 u = (Vector3)a, v = (Vector3)b; return new Vector3(u.x + (v.x - u.x) * t, u.y + (v.y - u.y) * t, u.z + (v.z - u.z) * t); }
		if (a is Color) { Color u = (Color)a, v = (Color)b; return new Color(u.r + (v.r - u.r) * t, u.g + (v.g - u.g) * t, u.b + (v.b - u.b) * t, u.a + (v.a - u.a) * t); }
		throw new NotSupportedException("iTween: cannot tween a " + a.GetType().Name);
	}
}
