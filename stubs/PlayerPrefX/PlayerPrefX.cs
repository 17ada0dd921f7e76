// Stand-in for the PlayerPrefsX script: string arrays kept in PlayerPrefs as one length-prefixed string.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class PlayerPrefX
{
	// Each item is stored as "<length>:<text>", so any character may appear in it.
	public static bool SetStringArray(string key, string[] value)
	{
		if (value == null)
		{
			return false;
		}
		StringBuilder sb = new StringBuilder();
		foreach (string item in value)
		{
			string s = item ?? string.Empty;
			sb.Append(s.Length).Append(':').Append(s);
		}
		PlayerPrefs.SetString(key, sb.ToString());
		return true;
	}

	// A missing key gives an empty array.
	public static string[] GetStringArray(string key)
	{
		string stored = PlayerPrefs.GetString(key);
		List<string> items = new List<string>();
		int pos = 0;
		while (pos < stored.Length)
		{
			int colon = stored.IndexOf(':', pos);
			int length;
			if (colon < 0 || !int.TryParse(stored.Substring(pos, colon - pos), out length) || colon + 1 + length > stored.Length)
			{
				break;
			}
			items.Add(stored.Substring(colon + 1, length));
			pos = colon + 1 + length;
		}
		return items.ToArray();
	}
}
