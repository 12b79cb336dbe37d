/*
 * Calls the static lookups in GameDefines directly and checks their results and fallbacks. The
 * lookups cover language codes to localisation folders, names to enum values and back, and
 * characters to their group and class. They also cover missions to planets, the cheat-gated
 * implemented checks, platform letters and collision layers. An invalid input gives an INVALID
 * value, or a fallback value or string, rather than an exception.
 */
using GlobalDefines;
using UnityEngine;
using Xunit;

public class GameDefinesTests : EngineTest
{
	[Fact]
	public void LanguageCodesPickTheLocalisationFolder()
	{
		// Three-letter, two-letter and script-tagged codes all map. A code with a region, such as
		// fr-FR, falls back to EN_UK, and so does null.
		Assert.Equal("FR", GameDefines.LookUp_OUR_LocalisationLanguageCode("fra"));
		Assert.Equal("JP", GameDefines.LookUp_OUR_LocalisationLanguageCode("ja"));
		Assert.Equal("ZHSI", GameDefines.LookUp_OUR_LocalisationLanguageCode("zh-Hant"));
		Assert.Equal("EN_UK", GameDefines.LookUp_OUR_LocalisationLanguageCode("fr-FR"));
		Assert.Equal("EN_UK", GameDefines.LookUp_OUR_LocalisationLanguageCode(null));
	}

	[Fact]
	public void NamesAndTypesRoundTrip()
	{
		// A name produced by GetCharacterNameFromType round-trips, but the spelling "Yoda" matches
		// nothing and gives INVALID_CHARACTER.
		Assert.Equal(CHARACTER.YODA, GameDefines.GetCharacterTypeFromName(GameDefines.GetCharacterNameFromType(CHARACTER.YODA)));
		Assert.Equal(CHARACTER.INVALID_CHARACTER, GameDefines.GetCharacterTypeFromName("Yoda"));
		Assert.Equal(CLASS.DUMMY_TARGET, GameDefines.GetClassTypeFromName("dummyTarget"));
		// An unknown ammo name gives INVALID_AMMO.
		Assert.Equal(AMMO.INVALID_AMMO, GameDefines.GetAmmoTypeFromName("purpleLaser"));
		Assert.Equal("redLaser", GameDefines.GetAmmoNameFromType(GameDefines.GetAmmoTypeFromName("redLaser")));
		Assert.Equal(GROUP.AIR_SHIP, GameDefines.GetGroupTypeFromName(GameDefines.GetGroupNameFromType(GROUP.AIR_SHIP)));
		// Mission lookups take two kinds of string: the level name from GetMissionNameFromType, or
		// the enum's own name such as "BONUS_5".
		Assert.Equal(MISSION.TATOOINE_2, GameDefines.GetMissionTypeFromLevelName(GameDefines.GetMissionNameFromType(MISSION.TATOOINE_2)));
		Assert.Equal(MISSION.BONUS_5, GameDefines.GetMissionTypeFromMissionEnumName("BONUS_5"));
		Assert.Equal(PLANET.GEONOSIS, GameDefines.GetPlanetTypeFromName("GEONOSIS"));
	}

	[Fact]
	public void GroupAndClassAreSeparateLists()
	{
		// Group and class come from separate tables and can differ in kind. DROIDEKA is a TROOP
		// group but a VEHICLE class, and BARC_SPEEDOR is a GROUND_VEHICLE group but a SHIP class.
		Assert.Equal(GROUP.TROOP, GameDefines.GetGroupTypeFromCharacterType(CHARACTER.DROIDEKA));
		Assert.Equal(CLASS.VEHICLE, GameDefines.GetClassTypeFromCharacterType(CHARACTER.DROIDEKA));
		Assert.Equal(GROUP.GROUND_VEHICLE, GameDefines.GetGroupTypeFromCharacterType(CHARACTER.BARC_SPEEDOR));
		Assert.Equal(CLASS.SHIP, GameDefines.GetClassTypeFromCharacterType(CHARACTER.BARC_SPEEDOR));

		// A character with no group entry gives INVALID_GROUP and logs an error naming the lookup.
		// A character with no class entry gives INVALID_CLASS.
		Assert.Equal(GROUP.INVALID_GROUP, GameDefines.GetGroupTypeFromCharacterType(CHARACTER.HH87_STARHOPPER));
		Assert.True(Logged(LogType.Error, "GetGroupTypeFromCharacterType"));
		Assert.Equal(CLASS.INVALID_CLASS, GameDefines.GetClassTypeFromCharacterType(CHARACTER.JABBA_DOOR));
	}

	[Fact]
	public void MissionsBelongToPlanets()
	{
		// Bonus missions belong to planets too (BONUS_3 to TATOOINE), while NO_MISSION has none.
		Assert.Equal(PLANET.TATOOINE, GameDefines.GetPlanetTypeFromMissionType(MISSION.BONUS_3));
		Assert.Equal(PLANET.CORUSCANT2, GameDefines.GetPlanetTypeFromMissionType(MISSION.CORUSCANT2_1));
		Assert.Equal(PLANET.INVALID_PLANET, GameDefines.GetPlanetTypeFromMissionType(MISSION.NO_MISSION));
		Assert.True(GameDefines.IsLastMissionOnPlanet(MISSION.GEONOSIS_3));
		Assert.False(GameDefines.IsLastMissionOnPlanet(MISSION.BONUS_4));
		Assert.Equal(MISSION.GEONOSIS_1, GameDefines.GetFirstMissionOnPlanet(PLANET.GEONOSIS));
		// An invalid planet falls back to CORUSCANT_1 rather than to an invalid mission.
		Assert.Equal(MISSION.CORUSCANT_1, GameDefines.GetFirstMissionOnPlanet(PLANET.INVALID_PLANET));
	}

	[Fact]
	public void OnlyTwoPlanetsAreImplementedUnlessUnlockAllIsOn()
	{
		// The finally block turns the cheat off even if an assertion fails, and the check after it
		// confirms the cheat no longer applies.
		try
		{
			Assert.True(GameDefines.IsPlanetImplemented(PLANET.TATOOINE));
			Assert.False(GameDefines.IsPlanetImplemented(PLANET.GEONOSIS));
			Assert.False(GameDefines.IsMissionImplemented(MISSION.BONUS_5));

			CheatMonitor._pInstance.ActivateCheat(CheatMonitor.CHEAT.UNLOCK_ALL);
			Assert.True(GameDefines.IsPlanetImplemented(PLANET.GEONOSIS));
			// With UNLOCK_ALL on, even NO_MISSION counts as implemented.
			Assert.True(GameDefines.IsMissionImplemented(MISSION.NO_MISSION));
		}
		finally
		{
			CheatMonitor._pInstance.DisableAllCheats();
		}
		Assert.False(GameDefines.IsPlanetImplemented(PLANET.GEONOSIS));
	}

	[Fact]
	public void PlatformLettersAndLayers()
	{
		// Outside the editor and the web player the first bonus mission is the hidden one.
		Assert.False(GameDefines.IsMissionAvailableOnPlatform(MISSION.BONUS_1));
		Assert.True(GameDefines.IsMissionAvailableOnPlatform(MISSION.BONUS_2));

		// Bonus missions carry letters, BONUS_3 being "C". Story missions give the invalid-string
		// constant.
		Assert.Equal("C", GameDefines.GetLetterIdentifierForMission(MISSION.BONUS_3));
		Assert.Equal(GameDefines._cInvalidString, GameDefines.GetLetterIdentifierForMission(MISSION.CORUSCANT_1));

		Assert.Equal(GameDefines._cLayerJedi, GameDefines.GetLayerForAllegiance(ALLEGIANCE.JEDI));
		Assert.Equal(GameDefines._cLayerActor, GameDefines.GetLayerForAllegiance(ALLEGIANCE.NEUTRAL));
		// Collateral counts as an actor layer and walls do not.
		Assert.True(GameDefines.IsActorLayer(GameDefines._cLayerCollateral));
		Assert.False(GameDefines.IsActorLayer(GameDefines._cLayerWalls));
		// The values differ by exactly the tolerance of 1 and the result is false, so the bound is
		// exclusive.
		Assert.False(GameDefines.IsApproximately(1f, 2f, 1f));
	}

	[Fact]
	public void SetLayerRecursivelyReachesGrandchildren()
	{
		GameObject root = new GameObject("root");
		GameObject child = new GameObject("child");
		GameObject grandChild = new GameObject("grandChild");
		child.transform.parent = root.transform;
		grandChild.transform.parent = child.transform;

		GameDefines.SetLayerRecursively(root, GameDefines._cLayerSith);

		Assert.Equal(GameDefines._cLayerSith, root.layer);
		Assert.Equal(GameDefines._cLayerSith, grandChild.layer);
		// A null root is expected to be ignored without an exception.
		GameDefines.SetLayerRecursively(null, 3);
	}
}
