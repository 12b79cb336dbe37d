/*
 * Tests build points and the unit build screen in a running level. BuildTest's constructor resets
 * the static in-game state the tests read, puts a camera above and behind the origin looking at
 * it, enters the Game location and makes a player-owned point at the origin. MakePoint gives a
 * point graphics and particles for both sides, along with fixed Jedi and Sith unit lists.
 * BuildPointTests call the point directly, while UnitBuildScreenTests open the screen by clicking
 * the point and then press its buttons, checking currency, squad size and what is shown.
 */
using DeepThought;
using GlobalDefines;
using UnityEngine;
using Xunit;

/// <summary>
/// A level in play with its camera looking at the origin, the in-game screen shown and a build
/// point at the origin.
/// </summary>
public abstract class BuildTest : LevelTest
{
	protected BuildPoint _point;

	protected BuildTest()
	{
		// These globals are static and would otherwise carry over from an earlier test. The camera
		// at (0, 10, -20) has the origin in view, and the checkpoint test relies on that.
		GlobalInGameData._pLevelStartTime = 0f;
		GlobalInGameData._pInBuildPoint = false;
		CheckpointMonitor._pInstance.ClearCheckpointList();
		GameObject camera = new GameObject("camera");
		camera.transform.position = new Vector3(0f, 10f, -20f);
		camera.transform.LookAt(Vector3.zero);
		camera.AddComponent<GameCamera>();
		camera.AddComponent<CameraFade>();
		Go("Game");
		_point = MakePoint("point", Vector3.zero, false);
	}

	protected static BuildPoint MakePoint(string name, Vector3 position, bool enemy)
	{
		return Spawn<BuildPoint>(name, p =>
		{
			p.transform.position = position;
			p.enemyOwned = enemy;
			p.jediGraphics = new GameObject("jediGraphics");
			p.sithGraphics = new GameObject("sithGraphics");
			p.playerParticles = p.jediGraphics.AddComponent<ParticleSystem>();
			p.enemyParticles = p.sithGraphics.AddComponent<ParticleSystem>();
			p.JEDI_Characters = new CHARACTER[] { CHARACTER.CLONE_TROOPER, CHARACTER.BARC_SPEEDOR, CHARACTER._501ST_CLONE, CHARACTER.Z95_HEADHUNTER };
			p.SITH_Characters = new CHARACTER[] { CHARACTER.BATTLE_DROID_LIGHT };
		});
	}
}

public class BuildPointTests : BuildTest
{
	[Fact]
	public void GraphicsFollowOwnershipAndSide()
	{
		BuildPoint enemy = MakePoint("enemy", Vector3.zero, true);
		Assert.True(enemy.sithGraphics.activeSelf);
		Assert.False(enemy.jediGraphics.activeSelf);
		Assert.True(enemy.enemyParticles.enableEmission);
		Assert.False(enemy.playerParticles.enableEmission);
		Assert.True(_point.jediGraphics.activeSelf);
		Assert.True(_point.playerParticles.enableEmission);
		Assert.Contains("ob_buildpoint_loop", Host.SoundsPlayed);

		// With the player on the Sith side, a point the player owns shows the Sith graphics.
		ActorAllegiance._pPlayerAllegiance = ALLEGIANCE.SITH;
		_point._pEnemyOwned = false;
		Assert.True(_point.sithGraphics.activeSelf);
		Assert.False(_point.jediGraphics.activeSelf);
	}

	[Fact]
	public void UnitListsByGroupAndTheLowestCost()
	{
		Assert.Equal(new[] { CHARACTER.CLONE_TROOPER, CHARACTER._501ST_CLONE }, _point._pPossibleTroops);
		Assert.Equal(new[] { CHARACTER.BARC_SPEEDOR }, _point.GetCharactersOfType(GROUP.GROUND_VEHICLE));
		Assert.Equal(new[] { GROUP.TROOP, GROUP.GROUND_VEHICLE, GROUP.AIR_SHIP }, _point._pPossibleGroups);
		// A group with no characters gives null rather than an empty array, and the cheapest unit
		// costs 3.
		Assert.Null(_point.GetCharactersOfType(GROUP.STATIC));
		Assert.Equal(3, _point.GetLowestCost());
	}

	[Fact]
	public void AClickOpensTheBuildScreenUnlessEnemyDisabledOrFading()
	{
		BuildPoint enemy = MakePoint("enemy", Vector3.zero, true);
		// The three clicks are refused in turn: on an enemy point, on a disabled point and during
		// a fade, so the location stays Game. Once the one-second fade has run out, the click
		// opens the screen.
		enemy.OnBuildPointClicked();
		_point._pEnabled = false;
		_point.OnBuildPointClicked();
		_point._pEnabled = true;
		CameraFade fade = GlobalInGameData._pActiveCamera.GetComponent<CameraFade>();
		fade.FadeOut(1f, null);
		_point.OnBuildPointClicked();
		Assert.Equal("Game", Flow.CurrentLocation);

		Host.Run(1.1f);
		_point.OnBuildPointClicked();
		Assert.Equal("UnitBuildScreen", Flow.CurrentLocation);
		Assert.Same(_point, GlobalInGameData._pCurrentBuildPoint);
		Assert.True(GlobalInGameData._pInBuildPoint);
	}

	[Fact]
	public void BuildsBesideThePointWithTheSidesEffectUpToFive()
	{
		_point.BuildUnit(CHARACTER.CLONE_TROOPER);
		Assert.Equal(1, SquadPlayer._pInstance._pNumMembers);
		Actor built = Actors().Find(a => a._pIsAlive);
		Assert.Equal(CHARACTER.CLONE_TROOPER, built._pCharacterType);
		Assert.InRange(Vector3.Distance(built.transform.position, _point.transform.position), 4f, 6f);
		Assert.True(GameObject.Find("jediSpawnFX").activeInHierarchy);

		// These are the second through sixth orders; the squad stops at five, so the sixth is
		// refused and logged.
		for (int i = 0; i < 5; i++)
		{
			_point.BuildUnit(CHARACTER.CLONE_TROOPER);
		}
		Assert.Equal(5, SquadPlayer._pInstance._pNumMembers);
		Assert.False(_point.CanBuild());
		Assert.True(Logged(LogType.Log, "Max units hit, cannot build"));
	}

	[Fact]
	public void APointFirstSeenBecomesTheCheckpointToRebuildAt()
	{
		// At z -40 this point lies behind the camera at z -20 and goes unseen, and the first
		// Update leaves the location at Game.
		BuildPoint behind = MakePoint("behind", new Vector3(0f, 0f, -40f), false);
		Host.Step();
		Assert.True(_point._pHasBeenSeen);
		Assert.False(behind._pHasBeenSeen);
		CheckpointMonitor._pInstance.Update();
		Assert.Equal("Game", Flow.CurrentLocation);

		behind.transform.position = new Vector3(2f, 0f, 5f);
		Host.Step();
		Assert.True(behind._pHasBeenSeen);
		// Once the point is seen and the currency covers its lowest cost, Update opens the build
		// screen at that point.
		GlobalInGameData._pCurrency = behind.GetLowestCost();
		CheckpointMonitor._pInstance.Update();
		Assert.Equal("UnitBuildScreen", Flow.CurrentLocation);
		Assert.Same(behind, GlobalInGameData._pCurrentBuildPoint);
	}

	[Fact]
	public void TheHudIsInTheGameDockForTheSearcher()
	{
		GUIObject pause = null, map = null, box = null;
		Assert.True(GUIObjectSearcher.SearchForGUIObjects(ref pause, "Pause"));
		Assert.True(GUIObjectSearcher.SearchForGUIObjects(ref pause, "Pause", ref map, "Map"));
		Assert.True(GUIObjectSearcher.SearchForGUIObjects(ref pause, "Pause", ref map, "Map", ref box, "TutorialBox"));
		Assert.Same(ScreenControllerHud.Instance._tutorialBox_Ed, box.monoObject);

		GUIObject missing = null, second = null;
		// A name that is not found makes the search fail and leaves the later reference unset,
		// even though Map alone is found above.
		Assert.False(GUIObjectSearcher.SearchForGUIObjects(ref missing, "Nowhere", ref second, "Map"));
		Assert.Null(second);
	}
}

public class UnitBuildScreenTests : BuildTest
{
	void Open(int currency)
	{
		GlobalInGameData._pCurrency = currency;
		_point.OnBuildPointClicked();
		Host.Run(0.2f);
	}

	[Fact]
	public void WithAnEmptySquadOnlyAffordableGroupsAreEnabled()
	{
		Open(3);
		Assert.True(Element("Troops").isInteractive);
		Assert.False(Element("Vehicles").isInteractive);
		// Three buys only the cheapest troop, so Troops is the only group enabled, and the
		// disabled Ships button shows a grey tint.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), Element("ShipsUp").topLeft);
		Assert.True(Shown("JediTroopsIcon"));
		Assert.False(Shown("SithTroopsIcon"));
		Assert.True(Shown("TroopRank1"));
		Assert.False(Shown("TroopRank2"));
		Assert.False(ScreenControllerHud.Instance._pauseButton_Ed.gameObject.activeSelf);

		_point.BuildUnit(CHARACTER.CLONE_TROOPER);
		Flow.FollowLink("Game");
		// With one member in the squad, Ships is enabled even at zero currency.
		Open(0);
		Assert.True(Element("Ships").isInteractive);
	}

	[Fact]
	public void BuyAndSellWithInflatedCostsCountsAndTheSquadCap()
	{
		_point.costOverTime = 0.5f;
		Open(20);
		// Moving the level start 270 seconds back, with costOverTime at 0.5, makes the clone's
		// shown cost 6.
		GlobalInGameData._pLevelStartTime = Time.time - 270f;
		Click("Troops");
		Assert.True(Shown("Units"));
		Assert.Equal("Clone Trooper", Text("Name1"));
		Assert.Equal("6", Text("Cost1"));
		Assert.Equal("0", Text("Count1"));
		Assert.True(Shown("Slot2__501ST_CLONE"));
		Assert.False(Shown("Panel3"));

		// Buying takes 6 (20 to 14), but selling returns only 3 (up to 17); selling with none
		// bought changes nothing.
		Click("plusBtn_1");
		Assert.Equal(14, GlobalInGameData._pCurrency);
		Assert.Equal("1", Text("Count1"));
		Assert.Equal(1, SquadPlayer._pInstance._pNumMembers);
		Click("minusBtn_1");
		Assert.Equal(17, GlobalInGameData._pCurrency);
		Assert.Equal(0, SquadPlayer._pInstance._pNumMembers);
		Click("minusBtn_1");
		Assert.Equal(17, GlobalInGameData._pCurrency);

		GlobalInGameData._pCurrency = 100;
		// Six presses, 0.2 seconds apart, buy only five units: 100 less 5 times 6 leaves 70, and
		// the sixth press costs nothing.
		for (int i = 0; i < 6; i++)
		{
			Facades<GUILayoutFacade>.Instance.Click("plusBtn_1");
			Host.Run(0.2f);
		}
		Assert.Equal(5, SquadPlayer._pInstance._pNumMembers);
		Assert.Equal(70, GlobalInGameData._pCurrency);
		Assert.Equal("5/5", Text("MaxUnits"));
	}

	[Fact]
	public void PressesRightAfterChoosingAGroupAreIgnored()
	{
		Open(20);
		Facades<GUILayoutFacade>.Instance.Click("Troops");
		// Pressed in the same frame as the group choice, the buy button does nothing.
		Facades<GUILayoutFacade>.Instance.Click("plusBtn_1");
		Assert.Equal(0, SquadPlayer._pInstance._pNumMembers);
	}

	[Fact]
	public void CloseRestoresTheSquadAndCurrencyAndTickNeedsASquad()
	{
		Open(20);
		Click("Troops");
		// Close right after picking a group keeps the build screen open, and Tick with an empty
		// squad does nothing. After a buy, Tick returns to Game and the Pause button is back.
		Click("Close");
		Assert.Equal("UnitBuildScreen", Flow.CurrentLocation);
		Facades<GUILayoutFacade>.Instance.CurrentView.SendMessage("OnTickBtnPressed");
		Assert.Equal("UnitBuildScreen", Flow.CurrentLocation);
		Click("plusBtn_1");
		Click("Tick");
		Assert.Equal("Game", Flow.CurrentLocation);
		Assert.True(Shown("Pause"));

		Open(10);
		Click("Troops");
		Click("plusBtn_1");
		Assert.Equal(2, SquadPlayer._pInstance._pNumMembers);
		// Closing after a buy undoes this visit, so the squad returns to its one member and the
		// currency to 10.
		Click("Close");
		Assert.Equal("Game", Flow.CurrentLocation);
		Assert.Equal(1, SquadPlayer._pInstance._pNumMembers);
		Assert.Equal(10, GlobalInGameData._pCurrency);
	}

	[Fact]
	public void ChoosingAnotherGroupSellsTheSquad()
	{
		_point.BuildUnit(CHARACTER.CLONE_TROOPER);
		Open(7);
		// Choosing Vehicles sells the clone built before opening, and the 3 returned brings the 7
		// up to 10.
		Click("Vehicles");
		Assert.Equal(0, SquadPlayer._pInstance._pNumMembers);
		Assert.Equal(10, GlobalInGameData._pCurrency);
		Assert.Equal("BARC Speeder", Text("Name1"));
	}
}
