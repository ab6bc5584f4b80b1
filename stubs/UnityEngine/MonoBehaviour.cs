// Stands in for the Unity engine: UnityEngine.MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's MonoBehaviour, this stub has no StopCoroutine, no InvokeRepeating and no
	/// StartCoroutine that takes a method name.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awake;
		internal bool m_started;
		internal int m_seq;
		internal List<Coroutine> m_coroutines = new List<Coroutine>();
		internal List<KeyValuePair<string, float>> m_invokes = new List<KeyValuePair<string, float>>();

		public bool useGUILayout { get; set; } = true;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				co.m_done = true;
				return co;
			}
			m_coroutines.Add(co);
			co.MoveNext();
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in m_coroutines.ToArray())
				co.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			m_invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + Math.Max(0f, time)));
		}

		public bool IsInvoking(string methodName) { return m_invokes.Exists(i => i.Key == methodName); }
		public void CancelInvoke() { m_invokes.Clear(); }
		public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.Key == methodName); }

		internal override void ResetEngineState()
		{
			base.ResetEngineState();
			m_awake = m_started = false;
			m_coroutines = new List<Coroutine>();
			m_invokes = new List<KeyValuePair<string, float>>();
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// A running coroutine: a stack of nested enumerators and what the top one waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal float m_resumeTime;
		internal int m_resumeFrame;
		internal bool m_waitFixed;
		internal Coroutine m_waitFor;
		Coroutine m_waiter;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
		}

		internal void Stop()
		{
			m_done = true;
			m_owner.m_coroutines.Remove(this);
		}

		internal bool Ready(bool fixedStep)
		{
			if (m_done)
				return false;
			if (m_waitFor != null)
				return !fixedStep && m_waitFor.m_done;
			if (m_waitFixed)
				return fixedStep;
			return !fixedStep && Time.frameCount > m_resumeFrame && Time.time >= m_resumeTime;
		}

		// runs the coroutine to its next yield
		internal void MoveNext()
		{
			m_waitFor = null;
			m_waitFixed = false;
			m_resumeTime = 0f;
			m_resumeFrame = Time.frameCount;
			while (!m_done && m_stack.Count > 0)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!more)
				{
					m_stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					m_stack.Push(nested);
					continue;
				}
				// Any other yielded value resumes on the next frame, an AsyncOperation included.
				// Unity instead holds a coroutine on an AsyncOperation until the operation
				// completes.
				if (y is WaitForSeconds w)
					m_resumeTime = Time.time + w.m_seconds;
				else if (y is WaitForFixedUpdate)
					m_waitFixed = true;
				else if (y is Coroutine c && !c.m_done)
				{
					m_waitFor = c;
					c.m_waiter = this;
				}
				return;
			}
			if (m_done)
				return;
			Stop();
			// the coroutine that waits for this one goes on at once
			if (m_waiter != null && m_waiter.m_waitFor == this && !m_waiter.m_done)
				m_waiter.MoveNext();
		}
	}
}
