// Stand-in for UnityEngine.Random: a seeded pseudo-random generator (deterministic runs: the
// seed is fixed at start-up unless the game sets one).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random(0);

		public static int seed
		{
			set { s_Random = new System.Random(value); }
		}

		public static void InitState(int seed) { s_Random = new System.Random(seed); }

		public static float value { get { return (float)s_Random.NextDouble(); } }

		/// <summary>Float range: min inclusive, max inclusive.</summary>
		public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }

		/// <summary>Int range: min inclusive, max exclusive (returns min when max &lt;= min).</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * Mathf.PI * 2f;
				float r = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r);
			}
		}
		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f);
				float angle = value * Mathf.PI * 2f;
				float r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
			}
		}
		public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }

		internal static void Reset() { s_Random = new System.Random(0); }
	}
}
