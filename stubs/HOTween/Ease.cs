// Stands in for HOTween 1.x's ease equations (Robert Penner's), for the EaseType values used.
using System;

namespace Holoville.HOTween.Core
{
	internal static class Ease
	{
		// t: 0..1 through the tween; returns the eased fraction of the way
		public static float Evaluate(EaseType ease, float t) {
			switch (ease) {
			case EaseType.Linear:
				return t;
			case EaseType.EaseInExpo:
				return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
			case EaseType.EaseOutExpo:
				return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
			case EaseType.EaseInBack:
				return t * t * (2.70158f * t - 1.70158f);
			case EaseType.EaseOutBack:
				t -= 1;
				return t * t * (2.70158f * t + 1.70158f) + 1;
			case EaseType.EaseOutBounce:
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default: // EaseOutQuad
				return -t * (t - 2);
			}
		}
	}
}
