// Stand-in for Prime31 P31Prefs: a key-value store kept in PlayerPrefs (PlayerPrefs.DeleteAll clears it).
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// Each method forwards directly to the matching PlayerPrefs call, so a missing key reads as
	/// PlayerPrefs' own default.
	/// </summary>
	public static class P31Prefs
	{
		public static bool hasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}

		public static void removeObjectForKey(string key)
		{
			PlayerPrefs.DeleteKey(key);
		}

		public static void setString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		public static string getString(string key)
		{
			return PlayerPrefs.GetString(key);
		}

		public static void setInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static int getInt(string key)
		{
			return PlayerPrefs.GetInt(key);
		}

		public static void setFloat(string key, float value)
		{
			PlayerPrefs.SetFloat(key, value);
		}

		public static float getFloat(string key)
		{
			return PlayerPrefs.GetFloat(key);
		}
	}
}
