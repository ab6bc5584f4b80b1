// Stands in for HOTween 1.x's HOTween class: a small tween engine, ticked each frame by a hidden component on a kept GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static List<ABSTweenComponent> s_tweens = new List<ABSTweenComponent>();
		static HOTweenTicker s_ticker;
		static bool s_overwrite;

		public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager) {
			EnsureTicker();
			s_overwrite = allowOverwriteManager;
		}

		public static Tweener To(object target, float duration, TweenParms parms) {
			return new Tweener(target, duration, parms, false);
		}

		public static Tweener To(object target, float duration, string propName, object endVal) {
			return To(target, duration, new TweenParms().Prop(propName, endVal));
		}

		public static Tweener To(object target, float duration, string propName, object endVal, bool isRelative) {
			return To(target, duration, new TweenParms().Prop(propName, endVal, isRelative));
		}

		public static Tweener From(object target, float duration, TweenParms parms) {
			return new Tweener(target, duration, parms, true);
		}

		// running (not paused) tweens of the target, also inside sequences
		public static bool IsTweening(object target) {
			foreach (ABSTweenComponent tween in s_tweens)
				if (!tween.m_killed && !tween.m_paused && tween.HasTarget(target))
					return true;
			return false;
		}

		public static int Kill(object target) {
			int count = 0;
			foreach (ABSTweenComponent tween in s_tweens.ToArray())
				if (!tween.m_killed)
					count += tween.KillTarget(target);
			return count;
		}

		// jumps the target's tweeners to their end (callbacks included); looping ones forever are left alone
		public static int Complete(object target) {
			int count = 0;
			foreach (ABSTweenComponent tween in s_tweens.ToArray()) {
				Tweener tweener = tween as Tweener;
				if (tweener != null && !tweener.m_killed && tweener.m_target == target && tweener.loops >= 0) {
					tweener.Complete();
					count++;
				}
			}
			return count;
		}

		internal static void Add(ABSTweenComponent tween) {
			EnsureTicker();
			s_tweens.Add(tween);
		}

		// the overwrite manager: a tweener that starts takes its properties away from the running tweeners of its target
		internal static void Overwrite(Tweener starting) {
			if (!s_overwrite)
				return;
			foreach (ABSTweenComponent tween in s_tweens) {
				Tweener other = tween as Tweener;
				if (other != null && other != starting && other.m_started && !other.m_killed && other.m_target == starting.m_target)
					other.GiveUp(starting);
			}
		}

		internal static void Remove(ABSTweenComponent tween) {
			s_tweens.Remove(tween);
		}

		// the ticker is gone after PlayerLoop.Reset: its tweens and settings went with the world they moved
		static void EnsureTicker() {
			if (s_ticker != null)
				return;
			s_tweens.Clear();
			s_overwrite = false;
			GameObject holder = new GameObject("HOTween");
			UnityEngine.Object.DontDestroyOnLoad(holder);
			s_ticker = holder.AddComponent<HOTweenTicker>();
		}

		internal static void Tick(float deltaTime, float realDeltaTime) {
			foreach (ABSTweenComponent tween in s_tweens.ToArray()) {
				if (tween.m_killed)
					continue;
				try {
					tween.Step(tween.m_updateType == UpdateType.TimeScaleIndependentUpdate ? realDeltaTime : deltaTime);
				}
				catch (Exception e) {
					Debug.LogException(e);
				}
			}
			s_tweens.RemoveAll(tween => tween.m_killed);
		}
	}

	// hidden driver: Update with the scaled and the real frame time
	internal class HOTweenTicker : MonoBehaviour
	{
		float m_lastRealtime;

		void Awake() {
			m_lastRealtime = Time.realtimeSinceStartup;
		}

		void Update() {
			float now = Time.realtimeSinceStartup;
			float realDeltaTime = Math.Max(0, now - m_lastRealtime);
			m_lastRealtime = now;
			HOTween.Tick(Time.deltaTime, realDeltaTime);
		}
	}
}
