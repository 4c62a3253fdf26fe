// Stand-in for Unity's Mathf and Random: the float helpers the game calls, and a seeded random source.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

		/// <summary> Rounds half to even, like Unity (Math.Round). </summary>
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		/// <summary> Smooth deterministic 2D gradient noise in [0, 1]; 0.5 on whole-number coordinates. </summary>
		public static float PerlinNoise(float x, float y)
		{
			int ix = (int)Math.Floor(x), iy = (int)Math.Floor(y);
			float fx = x - ix, fy = y - iy;
			float u = fx * fx * fx * (fx * (fx * 6f - 15f) + 10f);
			float v = fy * fy * fy * (fy * (fy * 6f - 15f) + 10f);
			float n0 = Lerp(Gradient(ix, iy, fx, fy), Gradient(ix + 1, iy, fx - 1f, fy), u);
			float n1 = Lerp(Gradient(ix, iy + 1, fx, fy - 1f), Gradient(ix + 1, iy + 1, fx - 1f, fy - 1f), u);
			return Clamp01(0.5f + Lerp(n0, n1, v) * 0.7f);
		}

		private static float Gradient(int ix, int iy, float dx, float dy)
		{
			uint h = unchecked((uint)ix * 73856093u ^ (uint)iy * 19349663u);
			h = unchecked((h ^ (h >> 13)) * 0x5bd1e995u);
			double angle = (h ^ (h >> 15)) % 360u * Math.PI / 180.0;
			return (float)(Math.Cos(angle) * dx + Math.Sin(angle) * dy);
		}
	}

	/// <summary> Unity's Random. Seeded with a fixed value and reseeded on Engine.Reset, so runs repeat. </summary>
	public static class Random
	{
		private const int Seed = 12345;
		private static System.Random sm_random = new System.Random(Seed);

		static Random()
		{
			Engine.Reset += () => sm_random = new System.Random(Seed);
		}

		/// <summary> A float in [min, max], both ends included. </summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)sm_random.NextDouble(); }

		/// <summary> An int in [min, max): max is excluded; min when the two are equal. </summary>
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? sm_random.Next(min, max) : max + 1 + sm_random.Next(min - max);
		}
	}
}
