// Stand-in for the game engine's static services: simulated time, logging, application and
// screen settings, input, and immediate-mode GUI drawing (recorded for the host).
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal static double _time;
		internal static double _realtime;
		static float _deltaTime;
		static float _timeScale = 1f;

		public static float time { get { return (float)_time; } }
		public static float deltaTime { get { return _deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)_realtime; } }
		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = Math.Max(0f, value); }
		}

		internal static void Advance(float step)
		{
			_realtime += step;
			_deltaTime = step * _timeScale;
			_time += _deltaTime;
		}

		internal static void Reset()
		{
			_time = 0;
			_realtime = 0;
			_deltaTime = 0f;
			_timeScale = 1f;
		}
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		/// <summary>
		/// Fixed at true here; in the engine it is true only in the editor and in development
		/// builds, and false in a release player.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Host._logs.Add(new System.Collections.Generic.KeyValuePair<LogType, string>(type, text));
			if (Host.EchoLogs)
			{
				string mark = type == LogType.Log ? "" : type.ToString().ToUpperInvariant() + ": ";
				Console.Error.WriteLine(mark + text);
			}
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		/// <summary>
		/// The context object is ignored; in the editor the engine uses it to highlight that object
		/// when the logged message is selected.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void Break() { Write(LogType.Log, "Debug.Break: the editor would pause here."); }
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static int targetFrameRate { get; set; }
		/// <summary>Calls a function of the page hosting the player; there is none here, so it is logged.</summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			Debug.Log("Application.ExternalCall - " + functionName + "(" + string.Join(", ", args) + ")");
		}
		public static string persistentDataPath { get; internal set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-saves");
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768 unless the host sets them, where the engine reports the real window
		/// or display size.
		/// </summary>
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
		public static bool fullScreen { get; set; }
	}

	public static class Input
	{
		internal static bool _anyKey;
		public static bool anyKey { get { return _anyKey; } }
	}

	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image)
		{
			Host._draws.Add(new System.Collections.Generic.KeyValuePair<Rect, Texture>(position, image));
		}
	}
}
