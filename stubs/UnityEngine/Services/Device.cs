// Stand-in for the Unity engine: Screen, SystemInfo and TouchScreenKeyboard, as settings the host may change.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Screen
	{
		static int w = 1280, h = 720;

		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static float dpi { get; set; } = 96f; // host side: set
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;

		// Also the host's way to change the screen size.
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			w = width;
			h = height;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "Headless PC";
		public static int systemMemorySize { get; set; } = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
		// Stable for this machine, like the device's own identifier.
		public static string deviceUniqueIdentifier { get; set; } =
			Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
	}

	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard lastOpened; // host side: the keyboard the game opened last

		public string text;
		public bool done { get; set; } // host side: set when the user finishes
		public bool wasCanceled { get; set; } // host side: set when the user cancels

		TouchScreenKeyboard(string text)
		{
			this.text = text ?? "";
		}

		public static TouchScreenKeyboard Open(string text)
		{
			return lastOpened = new TouchScreenKeyboard(text);
		}
	}
}
