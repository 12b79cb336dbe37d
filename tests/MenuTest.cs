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
