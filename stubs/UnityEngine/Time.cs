// Stands in for the Unity engine: UnityEngine.Time (simulated clock advanced by the player loop).
namespace UnityEngine
{
	public static class Time
	{
		static double s_time, s_fixedTime, s_realtime;
		static float s_deltaTime;
		static bool s_inFixedStep;
		static float s_timeScale = 1f;

		public static float time { get { return (float)(s_inFixedStep ? s_fixedTime : s_time); } }
		public static float deltaTime { get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// Here it sums only the unscaled deltas the loop passes in, unlike Unity, which reads the
		/// real clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value < 0f ? 0f : value; } }

		internal static void BeginFrame(float unscaledDelta)
		{
			frameCount++;
			s_realtime += unscaledDelta;
			s_deltaTime = unscaledDelta * s_timeScale;
			s_time += s_deltaTime;
		}

		internal static void BeginFixedStep() { s_fixedTime += fixedDeltaTime; s_inFixedStep = true; }
		internal static void EndFixedStep() { s_inFixedStep = false; }

		internal static void Reset()
		{
			s_time = s_fixedTime = s_realtime = 0;
			s_deltaTime = 0f;
			s_inFixedStep = false;
			s_timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
