// Stand-in for the Unity engine (UnityEngine.Random): one generator for the game.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random m_rng = new System.Random();

		// min inclusive, max exclusive; min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return m_rng.Next(min, max);
		}

		// Both ends inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// 0..1, both ends inclusive.
		public static float value { get { return (float)(m_rng.Next() / (double)(int.MaxValue - 1)); } }
	}
}
