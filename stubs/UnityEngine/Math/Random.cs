// Stands in for the Unity engine: UnityEngine.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random m_rng = new System.Random();

		// min inclusive, max exclusive (min when equal)
		public static int Range(int min, int max)
		{
			if (max > min)
				return m_rng.Next(min, max);
			return max == min ? min : m_rng.Next(max + 1, min + 1);
		}
		// both ends inclusive
		public static float Range(float min, float max)
		{
			return min + (max - min) * (m_rng.Next(0, (1 << 24) + 1) / (float)(1 << 24));
		}
	}
}
