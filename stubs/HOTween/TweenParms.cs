// Stands in for HOTween 1.x's TweenParms, TweenEvent, the EaseType/LoopType/UpdateType enums and Holoville.HOTween.Core.TweenDelegate.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	// EaseOutQuad is HOTween's default ease
	public enum EaseType { Linear, EaseOutQuad, EaseInExpo, EaseOutExpo, EaseInBack, EaseOutBack, EaseOutBounce }

	// Restart is the default
	public enum LoopType { Restart, YoyoInverse }

	/// <summary>
	/// Only two values here; HOTween also has LateUpdate and FixedUpdate.
	/// </summary>
	public enum UpdateType { Update, TimeScaleIndependentUpdate }

	/// <summary>
	/// Carries only the OnComplete parameters here; HOTween's TweenEvent also exposes the tween
	/// that raised it.
	/// </summary>
	public class TweenEvent
	{
		readonly object[] m_parms;

		internal TweenEvent(object[] parms) {
			m_parms = parms;
		}

		public object[] parms { get { return m_parms; } }
	}

	public class TweenParms
	{
		internal class PropParm
		{
			public string name;
			public object value;
			public bool isRelative;
		}

		internal List<PropParm> m_props = new List<PropParm>();
		internal EaseType m_ease = EaseType.EaseOutQuad;
		internal float m_delay;
		internal UpdateType m_updateType = Holoville.HOTween.UpdateType.Update;
		internal TweenDelegate.TweenCallback m_onComplete;
		internal TweenDelegate.TweenCallbackWParms m_onCompleteWParms;
		internal object[] m_onCompleteParms;

		public TweenParms Prop(string propName, object endValOrBy) {
			return Prop(propName, endValOrBy, false);
		}

		public TweenParms Prop(string propName, object endValOrBy, bool isRelative) {
			m_props.Add(new PropParm { name = propName, value = endValOrBy, isRelative = isRelative });
			return this;
		}

		public TweenParms Ease(EaseType easeType) {
			m_ease = easeType;
			return this;
		}

		public TweenParms Delay(float delay) {
			m_delay = delay;
			return this;
		}

		public TweenParms UpdateType(UpdateType updateType) {
			m_updateType = updateType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function) {
			m_onComplete = function;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms function, params object[] funcParms) {
			m_onCompleteWParms = function;
			m_onCompleteParms = funcParms;
			return this;
		}
	}
}

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent callbackData);
	}
}
