using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a new, empty scene with the clocks at zero, as a fresh run of the game.
/// </summary>
public abstract class EngineTest
{
	protected EngineTest()
	{
		Host.EchoLogs = false;
		Host.Reset();
	}

	/// <summary>
	/// Adds a script to an inactive object, lets the test set its fields as the scene would, then
	/// activates it so that Awake sees them.
	/// </summary>
	protected static T Spawn<T>(string name, Action<T> setUp = null) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		T script = go.AddComponent<T>();
		if (setUp != null)
		{
			setUp(script);
		}
		go.SetActive(true);
		return script;
	}

	/// <summary>
	/// Starts the game as the start program does: the start scene, with saves in a folder of the
	/// test's own.
	/// </summary>
	protected string Boot(string saveFolder = null)
	{
		saveFolder = saveFolder ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
		Host.SetSaveFolder(saveFolder);
		UnityEngine.Object.Instantiate(Resources.Load("Scenes/Start"));
		Host.Step();
		return saveFolder;
	}

	protected static bool Logged(LogType type, string part)
	{
		return Host.Logs.Exists(l => l.Key == type && l.Value.Contains(part));
	}
}
