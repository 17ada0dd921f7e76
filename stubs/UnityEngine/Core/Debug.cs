// Stand-in for the Unity engine: Debug (messages to the console and to the Application log callbacks).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static bool s_InCallback;

		// A release build: the game's debug unlocks of aircraft and purchases stay shut.
		public static bool isDebugBuild
		{
			get { return false; }
		}

		public static void Log(object message) { Write(message, LogType.Log, null); }
		/// <summary>
		/// The context is dropped here; Unity links the console entry to that object.
		/// </summary>
		public static void Log(object message, Object context) { Write(message, LogType.Log, null); }
		public static void LogWarning(object message) { Write(message, LogType.Warning, null); }
		public static void LogWarning(object message, Object context) { Write(message, LogType.Warning, null); }
		public static void LogError(object message) { Write(message, LogType.Error, null); }
		public static void LogError(object message, Object context) { Write(message, LogType.Error, null); }

		public static void LogException(Exception exception)
		{
			Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? "");
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}

		/// <summary>
		/// Drawing and Break do nothing in this stub; Unity draws in the Scene view, and Break
		/// pauses the editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }

		static void Write(object message, LogType type, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			if (Host.LogToConsole)
			{
				string prefix = type == LogType.Log ? "" : type + ": ";
				Console.WriteLine(prefix + text);
				if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace))
					Console.WriteLine(stackTrace);
			}
			if (s_InCallback)
				return;
			s_InCallback = true;
			try
			{
				Application.RaiseLog(text, stackTrace ?? "", type);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception in a log callback: " + e);
			}
			finally
			{
				s_InCallback = false;
			}
		}
	}
}
