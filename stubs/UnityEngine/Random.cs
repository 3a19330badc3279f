// Stand-in for UnityEngine.Random.
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// float range: min and max both inclusive
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		// int range: max exclusive (returns min when max <= min)
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		public static float value { get { return (float)rng.NextDouble(); } }

		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = rng.NextDouble() * Math.PI * 2, r = Math.Sqrt(rng.NextDouble());
				return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
			}
		}
	}
}
