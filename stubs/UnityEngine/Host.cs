// Stand-in only: the calls with which the start program and the tests play the engine's part
// (running frames at the game's fixed 30 fps, resetting the scene, setting the screen, pressing a
// key, choosing where saved files go) and read what the engine drew and logged.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 30f;

		internal static readonly List<KeyValuePair<Rect, Texture>> _draws = new List<KeyValuePair<Rect, Texture>>();
		internal static readonly List<KeyValuePair<LogType, string>> _logs = new List<KeyValuePair<LogType, string>>();
		internal static readonly List<string> _sounds = new List<string>();

		/// <summary>What the last frame's OnGUI calls drew, in order.</summary>
		public static List<KeyValuePair<Rect, Texture>> Draws { get { return _draws; } }
		/// <summary>Everything logged since the last reset.</summary>
		public static List<KeyValuePair<LogType, string>> Logs { get { return _logs; } }
		/// <summary>The names of the audio clips played since the last reset, in order.</summary>
		public static List<string> SoundsPlayed { get { return _sounds; } }
		/// <summary>Whether logs are echoed to standard error.</summary>
		public static bool EchoLogs = true;

		public static void Step() { Step(1); }
		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				Time.Advance(FrameTime);
				Scene.Frame();
				Input._anyKey = false;
			}
		}

		public static void Run(float seconds)
		{
			Step((int)System.Math.Ceiling(seconds / FrameTime - 1e-4));
		}

		/// <summary>Empties the scene and restarts the clocks, as a new run of the game.</summary>
		public static void Reset()
		{
			Scene.Clear();
			Time.Reset();
			_draws.Clear();
			_logs.Clear();
			_sounds.Clear();
			Input._anyKey = false;
			Screen.width = 1024;
			Screen.height = 768;
			Screen.fullScreen = false;
		}

		public static void SetScreenSize(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>Holds "any key" down for the next frame.</summary>
		public static void PressAnyKey() { Input._anyKey = true; }

		public static void SetSaveFolder(string path) { Application.persistentDataPath = path; }
	}
}
