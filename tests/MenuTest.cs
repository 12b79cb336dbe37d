using DeepThought;
using GlobalDefines;
using UnityEngine;
using Xunit;

/// <summary>
/// A booted game, driven through its screens by clicks on elements by name.
/// </summary>
public abstract class MenuTest : EngineTest
{
	protected string _saves;

	protected MenuTest()
	{
		ActorAllegiance._pPlayerAllegiance = ALLEGIANCE.JEDI;
		GlobalInGameData._pCurrentPlanet = PLANET.CORUSCANT;
		GlobalInGameData._pCurrentMission = MISSION.CORUSCANT_1;
		GlobalInGameData._pRankPlayerCurrent = 1;
		GlobalInGameData._pNewRankThisMission = false;
		_saves = Boot();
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
}
