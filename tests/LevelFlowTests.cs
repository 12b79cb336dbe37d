/*
 * Plays a CORUSCANT_1 level on top of BuildTest's setup. It checks what happens at level start and
 * finish, in tutorial states, on rank kills, on checkpoint failure, and on the pause and map
 * screens. PlayTest resets the mission globals and gives tests the scene's ScriptCoreController,
 * the TutorialSystem instance, stat reads, and a way to add a RankMonitor. A present RankMonitor
 * switches the flow to the bonus-level paths. Most state lives in GlobalInGameData statics and in
 * save files under the test's folder, so assertions read those back after calling into the game.
 */
using GlobalDefines;
using UnityEngine;
using Xunit;

/// <summary>
/// A level of CORUSCANT_1 in play, on the in-game screen, with the start scene's
/// ScriptCoreController and TutorialSystem.
/// </summary>
public abstract class PlayTest : BuildTest
{
	/// <summary>
	/// Mission, planet and this-mission star flags are statics, so they are reset here to keep one
	/// test's values out of the next.
	/// </summary>
	protected PlayTest()
	{
		GlobalInGameData._pCurrentMission = MISSION.CORUSCANT_1;
		GlobalInGameData._pCurrentPlanet = PLANET.CORUSCANT;
		GlobalInGameData._pThisMissionStar1 = false;
		GlobalInGameData._pThisMissionStar2 = false;
		GlobalInGameData._pThisMissionStar3 = false;
	}

	/// <summary>
	/// Found by name on every read, so it reflects the current scene rather than a cached object.
	/// </summary>
	protected static ScriptCoreController Core
	{
		get { return GameObject.Find(GameDefines._cNameScriptCoreController).GetComponent<ScriptCoreController>(); }
	}

	protected static TutorialSystem Tutorial { get { return TutorialSystem.Instance; } }

	/// <summary>
	/// Reads a named boolean stat from the achievement system, such as level1Star3Jedi.
	/// </summary>
	protected static bool Stat(string name) { return AchievementSystem.Instance.stats.GetStatBoolean(name); }

	/// <summary>
	/// A RankMonitor under its expected name sends the tests' finishes and menus down the rank
	/// paths: the rank save file, MiniLevel_Result and MiniMissionSelect.
	/// </summary>
	protected static void MonitorRank() { new GameObject(GameDefines._cNameRankMonitor).AddComponent<RankMonitor>(); }
}

public class ScriptCoreControllerTests : PlayTest
{
	[Fact]
	public void LevelStartSetsTheFlagsMusicStartTimeAndMetrics()
	{
		GlobalInGameData._pCanMove = false;
		// A second is run first so that Time.time is above zero and the start time check means
		// something.
		Host.Run(1f);
		Core.OnLevelStart();
		Assert.True(GlobalInGameData._pCanMove);
		Assert.True(GlobalInGameData._pIsInLevel);
		Assert.Equal(Time.time, GlobalInGameData._pLevelStartTime);
		Assert.Equal("mu_coruscant", SoundManager.Instance.CurrentMusic);
		Assert.True(SoundManager.Instance.CurrentMusicPlaying);
		Assert.True(Logged(LogType.Log, "LogCustomMetric - StartMission mission=CORUSCANT_1"));
	}

	[Fact]
	public void FinishingAPlanetRaisesStarsUnlocksTheNextPlanetAndItsBonusesAndClearsUp()
	{
		GlobalInGameData._pCurrentMission = MISSION.CORUSCANT_4;
		// Stars 1 and 3 are earned against a saved 1, so the saved count should rise to 2. A built
		// unit and an enemy are added so the test can see both squads emptied.
		AchievementSystem.Instance.stats.SetStatBoolean("level4Star1Jedi", true);
		AchievementSystem.Instance.stats.SetStatBoolean("level4Star3Jedi", true);
		SetLevel(GameDataFacade.DATA_PARAM.LVL_STARS, MISSION.CORUSCANT_4, 1);
		_point.BuildUnit(CHARACTER.CLONE_TROOPER);
		Create(CHARACTER.BATTLE_DROID_LIGHT, 5f, true);

		// Finishing CORUSCANT_4 opens a new planet. It unlocks TATOOINE_1 and BONUS_2, points
		// Continue at TATOOINE_1 and writes the progression file. One step lets the clean-up of
		// squads and camera take place.
		Core.OnLevelFinish();
		Host.Step();

		Assert.Equal(2f, GetLevel(GameDataFacade.DATA_PARAM.LVL_STARS, MISSION.CORUSCANT_4));
		Assert.Equal(1f, GetLevel(GameDataFacade.DATA_PARAM.DATA_START_LEVELS, MISSION.TATOOINE_1));
		Assert.Equal(1f, GetLevel(GameDataFacade.DATA_PARAM.DATA_START_LEVELS, MISSION.BONUS_2));
		Assert.True(GlobalInGameData._pJustUnlockedNewPlanet);
		Assert.Equal(PLANET.TATOOINE, GlobalInGameData._pCurrentPlanet);
		Assert.Equal((int)MISSION.TATOOINE_1, GlobalInGameData._pContinueMission);
		Assert.Contains("JEDI.TATOOINE_1.DATA_START_LEVELS=1", System.IO.File.ReadAllText(System.IO.Path.Combine(_saves, "yodaCron2013_levelProgression.sav")));
		Assert.Equal(0, SquadPlayer._pInstance._pNumMembers);
		Assert.Equal(0, SquadAi._pInstance._pNumMembers);
		// Unity's overloaded == is used because a destroyed camera compares equal to null without
		// being a null reference.
		Assert.True(GlobalInGameData._pActiveCamera == null);
		Assert.False(GlobalInGameData._pIsInLevel);
	}

	[Fact]
	public void StarsAreNeverLoweredAndContinueMovesToTheNextMission()
	{
		GlobalInGameData._pCurrentMission = MISSION.CORUSCANT_2;
		// Only star 1 is earned against a saved 3, and the saved value stays 3. Continue moves to
		// CORUSCANT_3 and no new planet is flagged.
		AchievementSystem.Instance.stats.SetStatBoolean("level2Star1Jedi", true);
		SetLevel(GameDataFacade.DATA_PARAM.LVL_STARS, MISSION.CORUSCANT_2, 3);
		Core.OnLevelFinish();
		Assert.Equal(3f, GetLevel(GameDataFacade.DATA_PARAM.LVL_STARS, MISSION.CORUSCANT_2));
		Assert.Equal((int)MISSION.CORUSCANT_3, GlobalInGameData._pContinueMission);
		Assert.False(GlobalInGameData._pJustUnlockedNewPlanet);
	}

	[Fact]
	public void RankMonitoringSavesOnlyTheRankAndRestartsKeepCheats()
	{
		// With a RankMonitor present, the finish writes rank=4 to the rank file and leaves the
		// level stars at 0 even though star 1 was earned.
		CheatMonitor._pInstance.ActivateCheat(CheatMonitor.CHEAT.DOUBLE_STUDS);
		AchievementSystem.Instance.stats.SetStatBoolean("level1Star1Jedi", true);
		GlobalInGameData._pRankPlayerCurrent = 4;
		MonitorRank();
		Core.OnLevelFinish();
		Assert.Equal(0f, GetLevel(GameDataFacade.DATA_PARAM.LVL_STARS, MISSION.CORUSCANT_1));
		Assert.Contains("rank=4", System.IO.File.ReadAllText(System.IO.Path.Combine(_saves, "yodaCron2013_rankProgression.sav")));
		Assert.True(CheatMonitor._pInstance.HasCheatBeenActivated(CheatMonitor.CHEAT.DOUBLE_STUDS));

		// DestroyImmediate removes the monitor at once. The finishes that follow take the normal
		// path: with true the active cheats survive, and with false they are cleared.
		Object.DestroyImmediate(GameObject.Find(GameDefines._cNameRankMonitor));
		Core.OnLevelFinish(true);
		Assert.True(CheatMonitor._pInstance.HasCheatBeenActivated(CheatMonitor.CHEAT.DOUBLE_STUDS));
		Core.OnLevelFinish(false);
		Assert.False(CheatMonitor._pInstance.HasCheatBeenActivated(CheatMonitor.CHEAT.DOUBLE_STUDS));
	}
}

public class TutorialSystemTests : PlayTest
{
	/// <summary>
	/// Clicks the tutorial box and waits half a second for the next prompt.
	/// </summary>
	void Tap()
	{
		Click("TutorialBox");
		Host.Run(0.5f);
	}

	[Fact]
	public void TheFirstTutorialMovesOnOnTapsWithTheSidesText()
	{
		// Moving is blocked while the welcome prompt shows and allowed again once TUTORIAL_MOVE is
		// reached.
		Tutorial.ChangeState(TutorialSystem.STATE.TUTORIAL_WELCOME);
		Host.Run(0.5f);
		Assert.Equal("Welcome, young Jedi. The Republic needs you.", Text("TutorialText"));
		Assert.False(GlobalInGameData._pCanMove);
		Tap();
		Assert.Equal(TutorialSystem.STATE.TUTORIAL_LEARN_WITH_ME, Tutorial._pState);
		Assert.Equal("Learn with me: follow the prompts to lead your squad.", Text("TutorialText"));
		Tap();
		Assert.Equal(TutorialSystem.STATE.TUTORIAL_MOVE, Tutorial._pState);
		Assert.True(GlobalInGameData._pCanMove);
		Assert.Equal("Click on the ground to move your squad.", Text("TutorialText"));
	}

	[Fact]
	public void APromptWaitsWhileTheBuildScreenIsOpen()
	{
		Go("UnitBuildScreen");
		Tutorial.ChangeState(TutorialSystem.STATE.TUTORIAL_COLLECT);
		Host.Run(0.5f);
		// Element and Text search only the current view, which here is the build screen, so the
		// HUD's text is read from its own instance. The collect prompt is not shown there until
		// the flow returns to Game.
		Assert.NotEqual("Defeated enemies drop studs. Move close to collect them.", ScreenControllerHud.Instance._tutorialText_Ed.ShownText());
		Go("Game");
		Assert.Equal("Defeated enemies drop studs. Move close to collect them.", Text("TutorialText"));
	}

	[Fact]
	public void HelpersFollowTheirStatesAndAWaveStartsItsSidesSpawner()
	{
		// The arrow's renderer starts disabled so that TUTORIAL_MOVE enabling it, and the next
		// state disabling it, can both be seen.
		MeshRenderer arrow = Spawn<TutorialObject>("arrow", t =>
		{
			t.objectID = "TUTORIAL_MOVE_ARROW";
			t.gameObject.AddComponent<MeshRenderer>().enabled = false;
		}).GetComponent<MeshRenderer>();
		// The wave spawner does not spawn on its own and can make one light battle droid of the
		// opposite side at one spawn point. The test expects the MISSION_G3_WAVE1 state to start
		// it.
		Spawn<TutorialObject>("wave", t =>
		{
			t.objectID = "G3_JEDI_WAVE1";
			SpawnController spawner = t.gameObject.AddComponent<SpawnController>();
			spawner.automaticSpawning = false;
			spawner.maxUnitsToSpawn = 1;
			spawner.characterList = new SpawnController.SpawnControllerCharacterData[] { new SpawnController.SpawnControllerCharacterData() };
			spawner.characterList[0].type = CHARACTER.BATTLE_DROID_LIGHT;
			spawner.characterList[0].forceOppositeAllegiance = true;
			spawner.spawnpointData = new SpawnController.SpawnControllerSpawnPointData[] { new SpawnController.SpawnControllerSpawnPointData() };
		});
		Host.Step();

		Tutorial.ChangeState(TutorialSystem.STATE.TUTORIAL_MOVE);
		Assert.True(arrow.enabled);
		Tutorial.ChangeState(TutorialSystem.STATE.TUTORIAL_ATTACK);
		Assert.False(arrow.enabled);

		Assert.Equal(0, SquadAi._pInstance._pNumMembers);
		Tutorial.ChangeState(TutorialSystem.STATE.MISSION_G3_WAVE1);
		Host.Run(0.5f);
		Assert.Equal(1, SquadAi._pInstance._pNumMembers);
	}

	[Fact]
	public void MissionCompleteAwardsStarsByTheTimeRuleThenFadesToTheResults()
	{
		// A start 100 s ago earns star 3. The 500 s in the next test does not, so the time limit
		// lies in between.
		GlobalInGameData._pLevelStartTime = Time.time - 100f;
		Tutorial.ChangeState(TutorialSystem.STATE.MISSION_COMPLETE);
		Assert.True(Stat("level1CompleteJedi"));
		Assert.True(Stat("level1Star3Jedi"));
		// Time is stopped on completion, yet Host.Run still moves the flow on. After 1.5 s it is
		// still on Game, and a second later it is on GameResults_Win with 3 stars saved.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("hu_mission_complete", Host.SoundsPlayed);
		Host.Run(1.5f);
		Assert.Equal("Game", Flow.CurrentLocation);
		Host.Run(1f);
		Assert.Equal("GameResults_Win", Flow.CurrentLocation);
		Assert.Equal(3f, GetLevel(GameDataFacade.DATA_PARAM.LVL_STARS, MISSION.CORUSCANT_1));
	}

	[Fact]
	public void ASlowBonusLevelMissesTheTimeStarAndEndsAtItsResults()
	{
		// With a RankMonitor the completion goes to MiniLevel_Result.
		MonitorRank();
		GlobalInGameData._pLevelStartTime = Time.time - 500f;
		Tutorial.ChangeState(TutorialSystem.STATE.MISSION_COMPLETE);
		Assert.False(Stat("level1Star3Jedi"));
		Assert.True(Stat("level1Star2Jedi"));
		Host.Run(2.5f);
		Assert.Equal("MiniLevel_Result", Flow.CurrentLocation);
	}

	[Fact]
	public void MissionFailedClearsTheStarsAndGoesToMissionSelect()
	{
		// Failure clears a star flag that was set beforehand, and the flow reaches MissionSelect
		// 2.5 s later.
		GlobalInGameData._pThisMissionStar1 = true;
		Tutorial.ChangeState(TutorialSystem.STATE.MISSION_FAILED);
		Assert.False(GlobalInGameData._pThisMissionStar1);
		Assert.Equal("Mission failed.", Text("TutorialText"));
		Host.Run(2.5f);
		Assert.Equal("MissionSelect", Flow.CurrentLocation);
	}

	[Fact]
	public void TheFirstTatooine4ClearRunsTheEndPromptsFirst()
	{
		// On the first clear of TATOOINE_4 the completion stat is still false after
		// MISSION_COMPLETE. It is set by the time END_PROMPT3 shows, and the third tap leads to
		// the results.
		GlobalInGameData._pCurrentMission = MISSION.TATOOINE_4;
		Tutorial.ChangeState(TutorialSystem.STATE.MISSION_COMPLETE);
		Assert.False(Stat("level8CompleteJedi"));
		Host.Run(2.5f);
		Assert.Equal(TutorialSystem.STATE.END_PROMPT1, Tutorial._pState);
		Assert.Equal("You have won the day...", Text("TutorialText"));
		Tap();
		Tap();
		Assert.Equal(TutorialSystem.STATE.END_PROMPT3, Tutorial._pState);
		Assert.True(Stat("level8CompleteJedi"));
		Tap();
		Assert.Equal("GameResults_Win", Flow.CurrentLocation);
	}
}

public class RankAndCheckpointTests : PlayTest
{
	/// <summary>
	/// Creates a character 5 units out on the chosen side and deals 100 lazer damage, which the
	/// tests rely on to kill it.
	/// </summary>
	static void Kill(CHARACTER type, bool sith)
	{
		Create(type, 5f, sith).TakeDamage(100f, DAMAGE_TYPE.LAZER, Vector3.zero, Vector3.zero);
	}

	[Fact]
	public void InABonusLevelEnemyDeathsCountKillsThatRaiseTheRankUpToTheLast()
	{
		GlobalInGameData._pRankPlayerCurrent = 3;
		GlobalInGameData._pRankEnemiesKilled = 9;
		GlobalInGameData._pRankEnemiesToKill = 10;
		GlobalInGameData._pNewRankThisMission = true;
		Kill(CHARACTER.BATTLE_DROID_LIGHT, true);
		// Without a RankMonitor an enemy death does not count, so the count stays at 9.
		Assert.Equal(9, GlobalInGameData._pRankEnemiesKilled);

		MonitorRank();
		// Adding the monitor clears the new-rank flag, and a friendly death does not count.
		Assert.False(GlobalInGameData._pNewRankThisMission);
		Kill(CHARACTER.CLONE_TROOPER, false);
		Assert.Equal(9, GlobalInGameData._pRankEnemiesKilled);
		Kill(CHARACTER.BATTLE_DROID_LIGHT, true);
		// The tenth enemy kill raises the rank from 3 to 4, sets the flag, and the results screen
		// shows "New rank!".
		Assert.Equal(4, GlobalInGameData._pRankPlayerCurrent);
		Assert.True(GlobalInGameData._pNewRankThisMission);
		Go("MiniLevel_Result");
		Assert.Equal("New rank!", Text("RankTitle"));
		Kill(CHARACTER.BATTLE_DROID_LIGHT, true);
		// The next kill starts a fresh count at 1, with the target still 10.
		Assert.Equal(1, GlobalInGameData._pRankEnemiesKilled);
		Assert.Equal(10, GlobalInGameData._pRankEnemiesToKill);

		GlobalInGameData._pRankPlayerCurrent = 9;
		GlobalInGameData._pRankEnemiesKilled = 9;
		Kill(CHARACTER.BATTLE_DROID_LIGHT, true);
		// At rank 9 a full count does not raise the rank further.
		Assert.Equal(9, GlobalInGameData._pRankPlayerCurrent);
	}

	[Fact]
	public void ASquadLostWithNothingAffordableAtTheCheckpointsInflatedPricesFailsTheMission()
	{
		// A point first seen in play is a checkpoint.
		BuildPoint checkpoint = MakePoint("checkpoint", new Vector3(0f, 0f, -40f), false);
		Host.Step();
		// The point is moved near the play area only after a step, once it has been seen in play.
		checkpoint.transform.position = new Vector3(2f, 0f, 5f);
		GlobalInGameData._pCanMove = true;
		// Five minutes in, prices have doubled: the base price is no longer enough.
		checkpoint.costOverTime = 0.5f;
		GlobalInGameData._pLevelStartTime = Time.time - 300f;
		// Currency equals the lowest base cost, which the inflated prices exceed. With nothing
		// affordable and no squad, two steps fail the mission, and the flow waits on Game until
		// MissionSelect follows 2.5 s later.
		GlobalInGameData._pCurrency = checkpoint.GetLowestCost();
		Host.Step(2);
		Assert.Equal(TutorialSystem.STATE.MISSION_FAILED, Tutorial._pState);
		Assert.Equal("Game", Flow.CurrentLocation);
		Host.Run(2.5f);
		Assert.Equal("MissionSelect", Flow.CurrentLocation);
	}
}

public class PauseAndMapTests : PlayTest
{
	[Fact]
	public void PauseFreezesAndQuitFinishesTheLevel()
	{
		// Pause stops time. Quit ends the level and goes to MissionSelect, or to MiniMissionSelect
		// when a RankMonitor is present.
		Click("Pause");
		Assert.Equal(0f, Time.timeScale);
		Click("Quit");
		Assert.Equal("MissionSelect", Flow.CurrentLocation);
		Assert.False(GlobalInGameData._pIsInLevel);

		MonitorRank();
		Go("Pause");
		Click("Quit");
		Assert.Equal("MiniMissionSelect", Flow.CurrentLocation);
	}

	[Fact]
	public void ReplayRestartsKeepingCheatsAndHelpOpensTheBrief()
	{
		CheatMonitor._pInstance.ActivateCheat(CheatMonitor.CHEAT.UNLOCK_ALL);
		Go("Pause");
		// Replay goes to Loading without clearing cheats. Help opens GameBrief in a normal level
		// and MiniLevel_Result with a RankMonitor.
		Click("Replay");
		Assert.Equal("Loading", Flow.CurrentLocation);
		Assert.True(CheatMonitor._pInstance.HasCheatBeenActivated(CheatMonitor.CHEAT.UNLOCK_ALL));

		Go("Pause");
		Click("Help");
		Assert.Equal("GameBrief", Flow.CurrentLocation);
		MonitorRank();
		Go("Pause");
		Click("Help");
		Assert.Equal("MiniLevel_Result", Flow.CurrentLocation);
	}

	[Fact]
	public void TheMapMarksTheSquadObjectivesAndBuildPoints()
	{
		Texture2D picture = new Texture2D(64, 64);
		GameObject hidden = new GameObject("hidden");
		hidden.SetActive(false);
		// The objective at z 50 gives yoffset 0.75 and the enemy point at x -50 gives xoffset
		// 0.25, so 50 world units move a marker a quarter of the map from its centre.
		BuildPoint enemy = MakePoint("enemy", new Vector3(-50f, 0f, 50f), true);
		Spawn<MapSystem>("map", m =>
		{
			m.mapTexture = picture;
			m.objectives = new Transform[] { new GameObject("objective").transform, hidden.transform };
			m.objectives[0].position = new Vector3(0f, 0f, 50f);
			m.bonusObjectives = new Transform[0];
			m.buildPoints = new BuildPoint[] { _point, enemy };
		});
		// The trooper is placed 50 units out, and its JediGround marker is expected at xoffset
		// 0.75.
		Create(CHARACTER.CLONE_TROOPER, 50f, false);

		Click("Map");
		Assert.Equal(0f, Time.timeScale);
		Assert.Same(picture, Element("Map").image);
		Assert.True(Shown("JediGround"));
		Assert.False(Shown("JediVehicle"));
		Assert.False(Shown("SithGround"));
		Assert.Equal(0.75f, Element("JediGround").xoffset);
		// The objective with an inactive object (Objective2) is hidden, and so is Objective3,
		// which has no entry.
		Assert.True(Shown("Objective1"));
		Assert.Equal(0.75f, Element("Objective1").yoffset);
		Assert.False(Shown("Objective2"));
		Assert.False(Shown("Objective3"));
		// Build point markers follow the point's place in the list, and its side picks Jedi or
		// Sith: _point, first, shows as BuildPointJedi1, and the enemy, second, as
		// BuildPointSith2.
		Assert.True(Shown("BuildPointJedi1"));
		Assert.False(Shown("BuildPointSith1"));
		Assert.True(Shown("BuildPointSith2"));
		Assert.Equal(0.25f, Element("BuildPointSith2").xoffset);
		Assert.False(Shown("BuildPointJedi3"));

		// Closing the map returns to Game with time running again.
		Click("Close");
		Assert.Equal("Game", Flow.CurrentLocation);
		Assert.Equal(1f, Time.timeScale);
	}
}
