// Stand-in for the Unity engine: PlayerPrefs, kept in memory and written to a file under persistentDataPath on Save.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		// Loads the file on first use, and again when persistentDataPath changes.
		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				// Switching persistentDataPath drops any unsaved values and loads the file at the
				// new path; Unity's own prefs store does not depend on persistentDataPath.
				if (loadedFrom != path)
				{
					loadedFrom = path;
					values.Clear();
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path))
						{
							string[] p = line.Split('\t');
							if (p.Length != 3)
								continue;
							string key = Unescape(p[1]), v = Unescape(p[2]);
							if (p[0] == "i")
								values[key] = int.Parse(v, CultureInfo.InvariantCulture);
							else if (p[0] == "f")
								values[key] = float.Parse(v, CultureInfo.InvariantCulture);
							else
								values[key] = v;
						}
					}
				}
				return values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		/// <summary>
		/// Values reach the file only when this is called; Unity also writes its prefs by itself
		/// when the application quits.
		/// </summary>
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
