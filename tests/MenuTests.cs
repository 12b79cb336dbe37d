/*
 * Walks a booted game through its menu screens by clicking named elements, then checks the
 * location, shown elements, texts and saved values. Each fixture covers one group of screens: the
 * shared screen controller, the legal splash and intro movie, the main menu, mission select, the
 * bonus menus, and loading plus achievement details. Unlocks are written into level data through
 * GameDataFacade before a screen is visited, and the screens are expected to reflect them when
 * shown.
 */
using DeepThought;
using GlobalDefines;
using UnityEngine;
using Xunit;

public class ScreenControllerTests : MenuTest
{
	[Fact]
	public void SideSignInAudioFullScreenAndVersionElements()
	{
		// MenuTest's constructor picks the Jedi side, so the Jedi background shows, and menus run
		// with time stopped.
		Go("MainMenu");
		Assert.True(Shown("JediBackground"));
		Assert.False(Shown("SithBackground"));
		Assert.True(Shown("SignInHint"));
		Assert.False(Shown("SignIn"));
		Assert.Equal("v3", Text("Version"));
		Assert.Equal(0f, Time.timeScale);

		// Only the audio button for the other state shows. Clicking AudioOff plays a select sound
		// whose name begins gu_select_0 and mutes, and AudioOn unmutes.
		Assert.False(Shown("AudioOn"));
		Click("AudioOff");
		Assert.Contains(Host.SoundsPlayed, sound => sound.StartsWith("gu_select_0"));
		Assert.True(SoundManager.Instance.Mute);
		Assert.True(Shown("AudioOn"));
		Assert.False(Shown("AudioOff"));
		Click("AudioOn");
		Assert.False(SoundManager.Instance.Mute);

		Click("FullScreen");
		Assert.True(Screen.fullScreen);

		// Picking Sith returns to MainMenu with the Sith background and title.
		Click("SelectSide");
		Click("Sith");
		Assert.Equal("MainMenu", Flow.CurrentLocation);
		Assert.True(Shown("SithBackground"));
		Assert.False(Shown("JediBackground"));
		Assert.Equal("The Sith campaign", Text("Title"));
	}

	[Fact]
	public void WithNoSignInServiceAScreenWithASignInButtonStillSetsUp()
	{
		// With no sign-in service the main menu still sets up: time is stopped and the title is
		// set.
		Facades<UserAccountFacade>.Instance = null;
		Go("MainMenu");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("The Jedi campaign", Text("Title"));
	}

	[Fact]
	public void BackGoesBackAndAPopUpHidesItsElements()
	{
		Go("MainMenu");
		Click("SelectSide");
		Click("Back");
		Assert.Equal("MainMenu", Flow.CurrentLocation);
		Assert.Contains("gu_back_01", Host.SoundsPlayed);

		// Bonus A is unlocked so its button can be clicked. Opening the popup hides the screen's
		// Back element, and GoBack followed by one step shows it again.
		SetLevel(GameDataFacade.DATA_PARAM.DATA_START_LEVELS, MISSION.BONUS_1, 1);
		Go("MissionSelect");
		GUIEd_Object back = Element("Back");
		Click("BonusAJedi");
		Assert.Equal("popUpBonus", Flow.CurrentLocation);
		Assert.False(back.gameObject.activeSelf);
		Flow.GoBack(string.Empty);
		Host.Step();
		Assert.True(Shown("Back"));
	}
}

public class LegalSplashTests : MenuTest
{
	[Fact]
	public void GroupsInTurnThenTheMovieThenSideSelection()
	{
		// The publisher group shows first. By 3.1 s the developer group and legal text show,
		// another 3 s starts the movie and logs its metric, and 0.2 s later the flow is on
		// SelectSide.
		Assert.Equal("LegalSplash", Flow.CurrentLocation);
		Assert.True(Shown("PublisherLogo"));
		Assert.False(Shown("DeveloperLogo"));
		Host.Run(3.1f);
		Assert.False(Shown("PublisherLogo"));
		Assert.True(Shown("DeveloperLogo"));
		Assert.True(Shown("LegalText"));
		Host.Run(3f);
		Assert.False(Shown("DeveloperLogo"));
		Assert.True(Logged(LogType.Log, "Loading Video: Movies/IntroMovie.ogv"));
		Assert.True(Logged(LogType.Log, "LogCustomMetric - StartVideo"));
		Host.Run(0.2f);
		Assert.Equal("SelectSide", Flow.CurrentLocation);
	}

	[Fact]
	public void AnyKeyStopsTheMovie()
	{
		// Steps until the movie has started loading, however many frames the splash takes.
		while (!Logged(LogType.Log, "Loading Video"))
		{
			Host.Step();
		}
		// A key press ends the video and logs EndVideo on the next step, and SelectSide follows
		// one step later.
		Host.PressAnyKey();
		Host.Step();
		Assert.True(Logged(LogType.Log, "LogCustomMetric - EndVideo"));
		Assert.False(Logged(LogType.Log, "ends at once"));
		Host.Step();
		Assert.Equal("SelectSide", Flow.CurrentLocation);
	}
}

public class MainMenuTests : MenuTest
{
	[Fact]
	public void ContinueStartsTheSavedMissionOfThePlayersSide()
	{
		GlobalInGameData._pHasPlayedAMission = false;
		Go("MainMenu");
		// Continue stays hidden until a mission has been played.
		Assert.False(Shown("Continue"));

		GlobalInGameData._pHasPlayedAMission = true;
		GlobalInGameData._pContinueMission = (int)MISSION.TATOOINE_2;
		Go("MainMenu");
		// Continue loads TATOOINE_2 with its planet and level name, and writes the Jedi last-level
		// entry to the menu data file.
		Click("Continue");

		Assert.Equal("Loading", Flow.CurrentLocation);
		Assert.Equal(MISSION.TATOOINE_2, GlobalInGameData._pCurrentMission);
		Assert.Equal(PLANET.TATOOINE, GlobalInGameData._pCurrentPlanet);
		Assert.Equal(GameDefines._cMissionLevelNames[(int)MISSION.TATOOINE_2], GlobalInGameData._pLevelToLoad);
		Assert.Contains("PLAYER_JEDI_LAST_LVL_ID=5", System.IO.File.ReadAllText(System.IO.Path.Combine(_saves, "yodaCron2013_menuData.sav")));
	}

	[Fact]
	public void AMissionOnAPlanetNotImplementedFallsBack()
	{
		GlobalInGameData._pHasPlayedAMission = true;
		GlobalInGameData._pContinueMission = (int)MISSION.GEONOSIS_2;
		Go("MainMenu");
		// GEONOSIS is not implemented without cheats, so Continue falls back to TATOOINE_4.
		Click("Continue");
		Assert.Equal(MISSION.TATOOINE_4, GlobalInGameData._pCurrentMission);
	}

	[Fact]
	public void ButtonsFollowTheirLinksButNotInTheFirstTenthOfASecond()
	{
		// Bonus missions are unlocked so that the BonusMissions button leads somewhere.
		GlobalInGameData._pHasUnlockedBonusMissions = true;
		string[,] links = {
			{ "Play", "MissionSelect" }, { "SelectSide", "SelectSide" }, { "Achievements", "Achievements" }, { "EnterCode", "EnterCode" },
			{ "CoolStuff", "popUpQuestion" }, { "BonusMissions", "MiniMissionSelect" }, { "Credits", "Credits" } };
		for (int i = 0; i < links.GetLength(0); i++)
		{
			Go("MainMenu");
			Click(links[i, 0]);
			Assert.Equal(links[i, 1], Flow.CurrentLocation);
		}

		// Without the 0.2 s wait the click is reported as handled, but the screen stays on
		// MainMenu because of the 0.1 s input guard.
		Flow.FollowLink("MainMenu");
		Assert.True(Facades<GUILayoutFacade>.Instance.Click("Play"));
		Assert.Equal("MainMenu", Flow.CurrentLocation);
	}
}

public class MissionSelectTests : MenuTest
{
	[Fact]
	public void LocksStarsCompletionAndPlanets()
	{
		// Two stars on mission 1 show Mission1Star2 but not Star3. Mission 2 is locked and a click
		// on it returns false. With only Coruscant open, neither Left nor the arena shows.
		SetLevel(GameDataFacade.DATA_PARAM.LVL_STARS, MISSION.CORUSCANT_1, 2);
		Go("MissionSelect");
		Assert.Equal("Coruscant", Text("PlanetName"));
		Assert.Equal("16%", Text("Percent"));
		Assert.True(Element("Mission1").isInteractive);
		Assert.False(Shown("Mission1Locked"));
		Assert.True(Shown("Mission1Star2"));
		Assert.False(Shown("Mission1Star3"));
		Assert.False(Element("Mission2").isInteractive);
		Assert.True(Shown("Mission2Locked"));
		Assert.False(Shown("Left"));
		Assert.False(Shown("CombatArena"));
		Assert.False(Facades<GUILayoutFacade>.Instance.Click("Mission2"));

		// Opening TATOOINE_1 makes Right appear. Right from Tatooine wraps back to Coruscant, and
		// Left goes back to Tatooine.
		SetLevel(GameDataFacade.DATA_PARAM.DATA_START_LEVELS, MISSION.TATOOINE_1, 1);
		Go("MissionSelect");
		Assert.True(Shown("Right"));
		Click("Right");
		Assert.Equal("Tatooine", Text("PlanetName"));
		Assert.True(Shown("Mission1Image2"));
		Click("Right");
		Assert.Equal("Coruscant", Text("PlanetName"));
		Click("Left");
		Assert.Equal("Tatooine", Text("PlanetName"));
	}

	[Fact]
	public void EachPlanetShowsItsOwnLocks()
	{
		// The enum runs through Coruscant's missions into Tatooine's, so this unlocks every
		// mission up to TATOOINE_2.
		for (MISSION mission = MISSION.CORUSCANT_1; mission <= MISSION.TATOOINE_2; ++mission)
		{
			SetLevel(GameDataFacade.DATA_PARAM.DATA_START_LEVELS, mission, 1);
		}
		SetLevel(GameDataFacade.DATA_PARAM.DATA_START_LEVELS, MISSION.BONUS_3, 1);
		Go("MissionSelect");
		Assert.False(Shown("Mission4Locked"));
		Click("Right");
		Assert.Equal("Tatooine", Text("PlanetName"));
		// On Tatooine, mission 2 is open and 3 and 4 are locked and unclickable. Bonus A's letter
		// shows on Tatooine, while on Coruscant bonus A is locked and mission 4 is open.
		Assert.True(Shown("BonusALetter"));
		Assert.False(Shown("Mission2Locked"));
		Assert.True(Shown("Mission3Locked"));
		Assert.True(Shown("Mission4Locked"));
		Assert.False(Facades<GUILayoutFacade>.Instance.Click("Mission4"));
		Assert.Equal("MissionSelect", Flow.CurrentLocation);
		Click("Left");
		Assert.False(Shown("Mission4Locked"));
		Assert.True(Shown("BonusALocked"));
	}

	[Fact]
	public void AMissionPressGoesToTheBriefAndSaves()
	{
		Go("MissionSelect");
		// Mission1 opens the brief, sets CORUSCANT_1 and its level name, and saves 0 as the Jedi
		// last-level id.
		Click("Mission1");
		Assert.Equal("GameBrief", Flow.CurrentLocation);
		Assert.Equal(MISSION.CORUSCANT_1, GlobalInGameData._pCurrentMission);
		Assert.Equal(GameDefines._cMissionLevelNames[0], GlobalInGameData._pLevelToLoad);
		Value value = new Value(null, "-1");
		Assert.True(GlobalInGameData._pGameDataFacade.ManageGameData(false, GameDataFacade.DATA_PARAM.PLAYER_JEDI_LAST_LVL_ID, ref value));
		Assert.Equal(0f, value.getNumber());
	}

	[Fact]
	public void BonusAndBack()
	{
		SetLevel(GameDataFacade.DATA_PARAM.DATA_START_LEVELS, MISSION.BONUS_2, 1);
		Go("MissionSelect");
		Assert.Equal("B", Text("BonusBLetter"));
		Assert.False(Shown("BonusBSith"));
		Assert.True(Shown("BonusALocked"));
		// Bonus B goes straight to Loading without a brief.
		Click("BonusBJedi");
		Assert.Equal("Loading", Flow.CurrentLocation);
		Assert.Equal(MISSION.BONUS_2, GlobalInGameData._pCurrentMission);

		// Back from a visit with no pick keeps the saved last level.
		Value last = new Value(null, string.Empty);
		last.setNumber((float)MISSION.CORUSCANT_2);
		GlobalInGameData._pGameDataFacade.ManageGameData(true, GameDataFacade.DATA_PARAM.PLAYER_JEDI_LAST_LVL_ID, ref last);
		Go("MissionSelect");
		Click("Back");
		Assert.Equal("MainMenu", Flow.CurrentLocation);
		// The current mission also stays at the earlier BONUS_2 pick.
		Assert.Equal(MISSION.BONUS_2, GlobalInGameData._pCurrentMission);
		GlobalInGameData._pGameDataFacade.ManageGameData(false, GameDataFacade.DATA_PARAM.PLAYER_JEDI_LAST_LVL_ID, ref last);
		Assert.Equal((float)MISSION.CORUSCANT_2, last.getNumber());
	}
}

public class BonusMenuTests : MenuTest
{
	[Fact]
	public void MiniMissionSelectShowsTheRankAndUnlockedBonusMissions()
	{
		// Rank 12 shows as Grand Master with the Rank9 marker. Opening BONUS_3 shows its letter C,
		// while Bonus2 is locked and not interactive. Picking Bonus3 opens MiniLevel_Brief.
		GlobalInGameData._pRankPlayerCurrent = 12;
		SetLevel(GameDataFacade.DATA_PARAM.DATA_START_LEVELS, MISSION.BONUS_3, 1);
		Go("MiniMissionSelect");
		Assert.Equal("Grand Master", Text("CurrentRank"));
		Assert.True(Shown("Rank9"));
		Assert.False(Shown("Rank1"));
		Assert.True(Shown("ComingSoonBonus4"));
		Assert.Equal("C", Text("Bonus3Letter"));
		Assert.True(Shown("Bonus2Locked"));
		Assert.False(Element("Bonus2").isInteractive);

		Click("Bonus3Jedi");
		Assert.Equal("MiniLevel_Brief", Flow.CurrentLocation);
		Assert.Equal(MISSION.BONUS_3, GlobalInGameData._pCurrentMission);
	}

	[Fact]
	public void BriefShowsKillsIconsBorderAndXpBar()
	{
		// At rank 1 with 5 of 10 kills, the rank 1 icon shows and the ranks above are tinted. The
		// border offset and the bar width are the values expected for this rank and half of the
		// kill target.
		GlobalInGameData._pRankPlayerCurrent = 1;
		GlobalInGameData._pRankEnemiesKilled = 5;
		GlobalInGameData._pRankEnemiesToKill = 10;
		Go("MiniLevel_Brief");
		Assert.Equal("5", Text("Kills"));
		Assert.True(Shown("RankIcon1"));
		Assert.False(Shown("RankIcon2"));
		Assert.False(Shown("RankTint1"));
		Assert.True(Shown("RankTint2"));
		Assert.Equal(0.095f, Element("RankBorder").xoffset);
		Assert.Equal(0.1245f, Element("XpBar")._object.bounds.width, 4);
		Click("Play");
		Assert.Equal("Loading", Flow.CurrentLocation);
	}

	[Fact]
	public void ResultsButtonsDependOnWhereTheyWereOpenedFrom()
	{
		// A new rank from 0 is shown as rank 1, Youngling. Opened from the menus, the results show
		// Next and hide Skip.
		GlobalInGameData._pRankPlayerCurrent = 0;
		GlobalInGameData._pNewRankThisMission = true;
		Go("MiniLevel_Result");
		Assert.Equal(1, GlobalInGameData._pRankPlayerCurrent);
		Assert.Equal("New rank!", Text("RankTitle"));
		Assert.Equal("Youngling", Text("Rank"));
		Assert.False(Shown("Skip"));
		Click("Next");
		Assert.Equal("MiniMissionSelect", Flow.CurrentLocation);
		Go("MiniLevel_Result");
		Click("Replay");
		Assert.Equal("Loading", Flow.CurrentLocation);
		GlobalInGameData._pNewRankThisMission = false;
		Go("MiniLevel_Result");
		Assert.Equal("Your rank", Text("RankTitle"));
		Click("MainMenu");
		Assert.Equal("MainMenu", Flow.CurrentLocation);

		// Opened over the pause screen, the results show the in-game buttons instead of Next, and
		// each one returns to Game.
		string[] inGame = { "Skip", "NextInGame", "ReplayInGame", "MainMenuInGame" };
		foreach (string button in inGame)
		{
			Go("Pause");
			Go("MiniLevel_Result");
			Assert.False(Shown("Next"));
			Click(button);
			Assert.Equal("Game", Flow.CurrentLocation);
		}
	}
}

public class LoadingAndDetailsTests : MenuTest
{
	[Fact]
	public void LoadingUnlocksTheNextMissionAndSaves()
	{
		GlobalInGameData._pHasPlayedAMission = false;
		GlobalInGameData._pCurrentMission = MISSION.CORUSCANT_2;
		// Loading CORUSCANT_2 unlocks CORUSCANT_3, marks a mission as played and restarts time.
		Go("Loading");
		Assert.Equal(1f, GetLevel(GameDataFacade.DATA_PARAM.DATA_START_LEVELS, MISSION.CORUSCANT_3));
		Assert.True(GlobalInGameData._pHasPlayedAMission);
		Assert.Equal(1f, Time.timeScale);

		GlobalInGameData._pCurrentMission = MISSION.CORUSCANT2_4;
		Go("MainMenu");
		Go("Loading");
		// Loading CORUSCANT2_4 does not unlock BONUS_1.
		Assert.Equal(0f, GetLevel(GameDataFacade.DATA_PARAM.DATA_START_LEVELS, MISSION.BONUS_1));

		// Resetting and booting again on the same folder shows the unlock was written to disk.
		Host.Reset();
		Boot(_saves);
		Assert.Equal(1f, GetLevel(GameDataFacade.DATA_PARAM.DATA_START_LEVELS, MISSION.CORUSCANT_3));
	}

	[Fact]
	public void AchievementDetailsShowOnlyTheChosenIcon()
	{
		// ALL_SITH's icon is shown as Icon4, and the title and description strings are shown as
		// given.
		GlobalInGameData._pAchiPopupIcon = (int)ACHI_ICON.ALL_SITH;
		GlobalInGameData._pAchiPopupTitle = "TITLE_ID";
		GlobalInGameData._pAchiPopupDesc = "DESC_ID";
		Go("AchievementDetails");
		Assert.True(Shown("Icon4"));
		Assert.False(Shown("Icon1"));
		Assert.Equal("TITLE_ID", Text("Name"));
		Assert.Equal("DESC_ID", Text("Description"));
		Click("Close");
		Assert.Equal("Achievements", Flow.CurrentLocation);
	}
}
