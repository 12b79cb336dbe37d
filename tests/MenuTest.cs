using DeepThought;
using GlobalDefines;
using UnityEngine;
using Xunit;

/// <summary>
/// A booted game, driven through its screens by clicks on elements by name.
/// </summary>
public abstract class MenuTest : EngineTest
{
	protected MenuTest()
	{
		ActorAllegiance._pPlayerAllegiance = ALLEGIANCE.JEDI;
		GlobalInGameData._pCurrentPlanet = PLANET.CORUSCANT;
		GlobalInGameData._pCurrentMission = MISSION.CORUSCANT_1;
		GlobalInGameData._pRankPlayerCurrent = 1;
		GlobalInGameData._pNewRankThisMission = false;
		Boot();
	}
}
