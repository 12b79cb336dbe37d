using System;
using DeepThought;
using GlobalDefines;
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
		CheatMonitor._pInstance.DisableAllCheats();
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
	protected string _saves;

	protected string Boot(string saveFolder = null)
	{
		saveFolder = saveFolder ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
		_saves = saveFolder;
		Host.SetSaveFolder(saveFolder);
		UnityEngine.Object.Instantiate(Resources.Load("Scenes/Start"));
		Host.Step();
		return saveFolder;
	}

	protected static FlowFacade Flow { get { return Facades<FlowFacade>.Instance; } }

	/// <summary>Goes to a location, and lets the screen settle past its 0.1 s input guard.</summary>
	protected static void Go(string location)
	{
		Flow.FollowLink(location);
		Host.Run(0.2f);
	}

	protected static void Click(string element)
	{
		Assert.True(Facades<GUILayoutFacade>.Instance.Click(element), "could not click " + element);
		Host.Run(0.2f);
	}

	protected static GUIEd_Object Element(string name)
	{
		foreach (GUIEd_Object e in Facades<GUILayoutFacade>.Instance.CurrentView.GetComponentsInChildren<GUIEd_Object>(true))
		{
			if (e.gameObject.name == name)
			{
				return e;
			}
		}
		throw new Xunit.Sdk.XunitException("no element " + name);
	}

	protected static bool Shown(string name)
	{
		return Element(name).gameObject.activeInHierarchy;
	}

	protected static string Text(string name)
	{
		return Element(name).ShownText();
	}

	protected static void SetLevel(GameDataFacade.DATA_PARAM param, MISSION mission, float number)
	{
		Value value = new Value(null, string.Empty);
		value.setNumber(number);
		GlobalInGameData._pGameDataFacade.ManageLevelData(true, param, ref value, mission);
	}

	protected static float GetLevel(GameDataFacade.DATA_PARAM param, MISSION mission)
	{
		Value value = new Value(null, "-1");
		GlobalInGameData._pGameDataFacade.ManageLevelData(false, param, ref value, mission);
		return value.getNumber();
	}

	protected static bool Logged(LogType type, string part)
	{
		return Host.Logs.Exists(l => l.Key == type && l.Value.Contains(part));
	}
}
