/*
 * Boots the start scene and checks what it sets up: flow location, save key, facades, default
 * unlocks, frame rate, single scene objects, and level progress that outlives a restart. Unlocked
 * reads DATA_START_LEVELS for a mission through ManageLevelData, with false as its first argument.
 * A mission counts as unlocked only when that read succeeds and yields 1. The save test writes
 * with true as the first argument and calls Save. It then runs Host.Reset and Boot again with the
 * string the first Boot returned.
 */
using DeepThought;
using GlobalDefines;
using UnityEngine;
using Xunit;

public class StartUpTests : EngineTest
{
	static bool Unlocked(MISSION mission)
	{
		Value value = new Value(null, string.Empty);
		return GlobalInGameData._pGameDataFacade.ManageLevelData(false, GameDataFacade.DATA_PARAM.DATA_START_LEVELS, ref value, mission) && value.getNumber() == 1f;
	}

	[Fact]
	public void TheStartSceneBindsLoadsAndShowsTheFirstLocation()
	{
		Boot();

		Assert.Equal("LegalSplash", Facades<FlowFacade>.Instance.CurrentLocation);
		Assert.Equal("yodaCron2013", SaveDataFacade.TITLE_SAVE_KEY);
		Assert.Same(Facades<GameDataFacade>.Instance, GlobalInGameData._pGameDataFacade);
		Assert.IsType<GameUserAccountFacade>(Facades<UserAccountFacade>.Instance);
		Assert.False(Facades<UserAccountFacade>.Instance.isSignedIn);
		Assert.True(Unlocked(MISSION.CORUSCANT_1));
		Assert.False(Unlocked(MISSION.CORUSCANT_2));
		Assert.True(GlobalInGameData._pGameDataFacade.IsPlanetUnlocked(PLANET.CORUSCANT, ALLEGIANCE.SITH));
		Assert.False(GlobalInGameData._pGameDataFacade.IsPlanetUnlocked(PLANET.TATOOINE, ALLEGIANCE.USE_DEFAULT));
		Assert.Equal(30, Application.targetFrameRate);
	}

	[Fact]
	public void TheStartSceneHoldsEachObjectOnce()
	{
		Boot();

		foreach (System.Type type in new System.Type[] { typeof(SoundManager), typeof(AchievementSystem), typeof(PrefabPool), typeof(ScriptCoreController), typeof(TutorialSystem), typeof(ExternalMessageHandler) })
		{
			Object[] found = Object.FindObjectsOfType(type);
			Assert.Single(found);
			// Each object's parent has no parent of its own, so each sits one level below a root
			// object.
			Assert.Null(((Component)found[0]).transform.parent.parent);
		}
		// Exactly one creation log line means the controller was created once.
		Assert.Single(Host.Logs.FindAll(l => l.Value.Contains("ScriptCoreController Created")));
	}

	[Fact]
	public void SavedProgressIsThereAfterANewStart()
	{
		string saves = Boot();
		Value value = new Value(null, string.Empty);
		value.setNumber(1);
		GlobalInGameData._pGameDataFacade.ManageLevelData(true, GameDataFacade.DATA_PARAM.DATA_START_LEVELS, ref value, MISSION.TATOOINE_1, ALLEGIANCE.SITH);
		value.setNumber(2);
		GlobalInGameData._pGameDataFacade.ManageLevelData(true, GameDataFacade.DATA_PARAM.LVL_STARS, ref value, MISSION.CORUSCANT_4, ALLEGIANCE.SITH);
		GlobalInGameData._pGameDataFacade.Save(GameDefines._cSaveTarget_LevelProg);

		Host.Reset();
		Boot(saves);

		Assert.True(GlobalInGameData._pGameDataFacade.IsPlanetUnlocked(PLANET.TATOOINE, ALLEGIANCE.SITH));
		Assert.False(GlobalInGameData._pGameDataFacade.IsPlanetUnlocked(PLANET.TATOOINE, ALLEGIANCE.JEDI));
		// Two stars on CORUSCANT_4 as Sith are expected to make Coruscant's completion 16.
		Assert.Equal(16, GlobalInGameData._pGameDataFacade.WorkOutPlanetCompletion(PLANET.CORUSCANT, ALLEGIANCE.SITH));
	}
}
