// Stand-in for the Unity engine: Random, one seeded generator for the whole process.
namespace UnityEngine
{
	/// <summary>
	/// One process-wide System.Random backs every member, and setting seed replaces it, so a given
	/// seed yields a different sequence than Unity's own generator does.
	/// </summary>
	public static class Random
	{
		static System.Random s_Rng = new System.Random();
		static int s_Seed;

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Rng = new System.Random(value); }
		}

		public static void InitState(int seed)
		{
			Random.seed = seed;
		}

		// 0..1, both ends included.
		public static float value
		{
			get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min included, max excluded; min when they are equal.
		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return s_Rng.Next(min, max);
			}
			if (min > max)
			{
				return min - s_Rng.Next(0, min - max);
			}
			return min;
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f);
				float a = Range(0f, 2f * Mathf.PI);
				float r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); }
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = Range(0f, 2f * Mathf.PI);
				float r = Mathf.Sqrt(value);
				return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a));
			}
		}

		public static Quaternion rotation
		{
			get { return rotationUniform; }
		}

		public static Quaternion rotationUniform
		{
			get
			{
				float u1 = value, u2 = Range(0f, 2f * Mathf.PI), u3 = Range(0f, 2f * Mathf.PI);
				float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
				return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
			}
		}
	}
}
