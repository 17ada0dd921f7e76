// Stand-in for the Unity engine: Application (levels, platform settings, log callbacks, URLs, quit).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum UserAuthorization
	{
		WebCam = 1,
		Microphone = 2
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback s_LogCallback;
		public static event LogCallback logMessageReceived;
		internal static string s_LevelName = "";
		internal static int s_Level;
		internal static bool s_Quit;

		public static int targetFrameRate = -1;
		public static bool runInBackground;

		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static bool isEditor { get { return Host.IsEditor; } }
		public static bool isMobilePlatform { get { return Host.Platform == RuntimePlatform.Android || Host.Platform == RuntimePlatform.IPhonePlayer; } }
		public static NetworkReachability internetReachability { get { return Host.Reachability; } }
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		public static string version { get { return Host.Version; } }
		public static string bundleIdentifier { get { return Host.BundleIdentifier; } }
		/// <summary>
		/// This stub gives the .NET application's base directory, not the player's data folder that
		/// Unity gives.
		/// </summary>
		public static string dataPath { get { return AppContext.BaseDirectory; } }

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Host.PersistentDataPath);
				return Host.PersistentDataPath;
			}
		}

		public static int loadedLevel { get { return s_Level; } }
		public static string loadedLevelName { get { return s_LevelName; } }

		public static void LoadLevel(string name)
		{
			Host.RequestLevel(name, null);
		}

		public static void LoadLevel(int index)
		{
			string name = Host.SceneName(index);
			if (name != null)
				Host.RequestLevel(name, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Host.RequestLevel(name, op);
			return op;
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			string name = Host.SceneName(index);
			AsyncOperation op = new AsyncOperation();
			if (name != null)
				Host.RequestLevel(name, op);
			return op;
		}

		public static void OpenURL(string url)
		{
			// The URL is only recorded in a host list here; Unity hands it to the system to open.
			Host.OpenedUrls.Add(url);
		}

		public static void Quit()
		{
			// Only a flag is set here, while a Unity player shuts down.
			s_Quit = true;
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			s_LogCallback = handler;
		}

		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
		{
			AsyncOperation op = new AsyncOperation();
			// Done at once with no prompt in this stub; in Unity the operation finishes once the
			// user answers.
			op.m_Done = true;
			return op;
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			if (s_LogCallback != null)
				s_LogCallback(condition, stackTrace, type);
			if (logMessageReceived != null)
				logMessageReceived(condition, stackTrace, type);
		}

		internal static void ResetLog()
		{
			s_LogCallback = null;
			logMessageReceived = null;
		}
	}
}
