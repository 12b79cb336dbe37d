/*
 * Holds the game's fixed constants and lookup tables, and converts between enum values and their
 * string names. Each name array is indexed by casting an enum value to int, so each array's order
 * must match that enum's numeric order. Reverse lookups scan the same array and return the first
 * matching position, or an INVALID value on a miss. Hand-written switch statements map characters
 * to group and class, missions to planets, and device language strings to localisation folder
 * codes. The class keeps no per-call state, but IsPlanetImplemented needs CheatMonitor's instance
 * to exist before it is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GlobalDefines
{
	/// <summary>
	/// Everything here is static, so any code can call these lookups without setting anything up
	/// first. The only outside calls are to CheatMonitor and to Unity's Application and Debug.
	/// </summary>
	static public class GameDefines
	{
		//CONSTS#######################################################################################

		//Int Consts
		public const int _cInvalidInt = 9898989;

		//Id Consts
		public const int _cInvalidId = -1;//a -1 id is generally acceptable in 99% of places the engine uses ids so it can be returned when an expected Id can not be found
		/// <summary>
		/// These are Unity layer indices, which Unity limits to 0 through 31. The helper functions
		/// at the end of this class compare and assign them as plain ints.
		/// </summary>
		public const int _cLayerDefault = 0;
		public const int _cLayerGui = 8;
		public const int _cLayerEnvironment = 9;
		/// <summary>
		/// GetLayerForAllegiance returns this for any allegiance other than JEDI or SITH, and
		/// IsActorLayer treats it as an actor layer.
		/// </summary>
		public const int _cLayerActor = 10;
		public const int _cLayerNavMesh = 11;
		/// <summary>
		/// GetLayerForAllegiance returns this for ALLEGIANCE.SITH.
		/// </summary>
		public const int _cLayerSith = 12;
		/// <summary>
		/// GetLayerForAllegiance returns this for ALLEGIANCE.JEDI.
		/// </summary>
		public const int _cLayerJedi = 13;
		public const int _cLayerBuildPoint = 14;
		/// <summary>
		/// IsActorLayer counts this as an actor layer, together with the actor, Sith, Jedi and unit
		/// click box layers.
		/// </summary>
		public const int _cLayerCollateral = 15;
		public const int _cLayerTriggers = 16;
		public const int _cLayerPathBlocker = 17;
		public const int _cLayerWalls = 18;
		/// <summary>
		/// IsActorLayer also returns true for this layer, so a hit on a unit's click box is handled
		/// like a hit on the actor.
		/// </summary>
		public const int _cLayerUnitClickBox = 19;

		//Count Consts
		public const int _cSquadMaxTargetersPlayer = 15;
		public const int _cSquadMaxTargetersAi = 4;
		/// <summary>
		/// Nine, which matches the nine entries in _cRankTextIdNames ("ONE" through "NINE").
		/// </summary>
		public const int _cRankMax = 9;
		public const int _cPlayerSquadMembersMax = 5;
		public const int _cStarsPerLevel = 3;

		//Float Consts
		public const float _cInvalidFloat = 98989898f;
		public const float _cLaserLifeTime = 3f;
		public const float _cAutoFireFireRateMultiplier = 0.1f;
		public const float _cPlayerBonusHealthMultiplier = 3f;

		//String Consts
		public static readonly string _cEmptyString = string.Empty;
		/// <summary>
		/// Used as filler in the empty slots of _cMovieNames and returned by
		/// GetLetterIdentifierForMission for missions that are not bonus missions. Callers should
		/// compare against this value, not against null or empty.
		/// </summary>
		public static readonly string _cInvalidString = "INVALID";
		public static readonly string _cDataNodeName_Prefab = "prefab";
		public static readonly string _cLocalisationOverride_Achievements = "ACHIEVEMENTS";
		public static readonly string _cLocalisationOverride_MiniLevelResult = "MINILEVELRESULT";
		public static readonly string _cLocalisationOverride_MiniMissionSelect = "MINIMISSIONSELECT";
		public static readonly string _cLocalisationOverride_PlayerRank = "PLAYERRANK";
		public static readonly string _cMetaDataStringName = "NAME";
		public static readonly string _cMetaDataStringDesc = "DESC";
		public static readonly string _cMetaDataStringIcon = "ICON";
		public static readonly string _cNamePlayer = "playerCharacter";
		public static readonly string _cNameRankMonitor = "RankMonitor";
		public static readonly string _cNameScriptCoreController = "ScriptCoreController";
		public static readonly string _cPfxName_MiniFigHit = "minifigHitFX";
		public static readonly string _cPfxName_VehicleFigHit = "vehicleHitFX";
		public static readonly string _cSaveTarget_LevelProg = "levelProgression";
		public static readonly string _cSaveTarget_MenuData = "menuData";
		public static readonly string _cSaveTarget_Rank = "rankProgression";
		public static readonly string _cSaveTarget_Statistics = "statistics";

		//ACHIEVEMENT NAMES
		public const string _cAchiP1StudThreshold = "PLANET1_STUD_NUM";
		public const string _cObjectiveTutorialBestTime = "PLANET1_TUTORIAL_STAR_TIME";
		public const string _cObjectiveP1Mission2BestTime = "PLANET1_MISSION2_STAR_TIME";
		public const string _cObjectiveP2Mission1BestTime = "PLANET2_MISSION1_STAR_TIME";
		public const string _cObjectiveP1Mission3StarThreshold = "PLANET1_MISSION3_STAR_STUD_NUM";
		public const string _cObjectiveP2Mission4StudThreshold = "PLANET2_MISSION4_STUD_THRESH";
		public const string _cAchiP2Mission1BestTime = "PLANET2_MISSION1_ACHI_TIME";
		public const string _cAchiP2RescueBestTime = "PLANET2_RESCUE_TIME";
		public const string _cAchiP2DoorBestTime = "PLANET2_DOOR_TIME";
		public const string _cAchiP2StudThreshold = "PLANET2_STUD_NUM";

		//ACHIEVEMENT CATAGORIES
		public const string _cAchiCatagoryBase = "planet";
		public const string _cAchiP1Studs = "planet1Studs";
		public const string _cAchiP2Studs = "planet2Studs";
		public const string _cAchiP2Shortcut = "planet2Shortcut";
		public const string _cAchiP2SpeedRescue = "planet2SpeedRescue";

		//Vector3 Consts
		static public Vector3 _globalDummyVec3 = Vector3.zero;
		/// <summary>
		/// These offsets are fixed in world axes, not relative to the build point's rotation.
		/// </summary>
		public static readonly Vector3 _cBuildPointOffset_Camera = new Vector3(4f, 0f, -5.3f);
		public static readonly Vector3 _cBuildPointOffset_SpawnPoint = new Vector3(-0.5f, 0f, -5f);

		//Value Consts
		static public DeepThought.Value _globalDummyValue = new DeepThought.Value(null, string.Empty);

		//Neuron Consts
		static public DeepThought.Neuron _globalDummyNeuron = new DeepThought.Neuron(null, new DeepThought.CreationParameters());

		//Dictionaries
		public static readonly Dictionary<string, STAT_RULE> _cStatRuleLookUp = new Dictionary<string, STAT_RULE>
		{
			{"Override", STAT_RULE.OVERRIDE},
			{"Increment", STAT_RULE.INCREMENT},
			{"KeepHigher", STAT_RULE.KEEP_HIGHEST},
			{"KeepLower", STAT_RULE.KEEP_LOWEST},
			{"Multiply", STAT_RULE.MULTIPLY},
			{"Dirty", STAT_RULE.DIRTY},
		};

		//GAME DATA#####################################################################################

		//Class Names
		public static readonly string[] _cClassNames = {
			"troop",
			"vehicle",
			"ship",
			"collateral",
			"dummyTarget"
		};

		//Character Data
		public static readonly CharacterData[] _cCharacterData =
		{
			//Grunt
			new CharacterData(
				"501stClone", 
				5,//drop count
				5,//drop weighting
				1,//16x16 sheet
				_cLayerActor,
				"501st_Clone",
				1.0f, 
				UNIT_POWER_RATING.RATING_TWO
			),
			new CharacterData(
				"akbar", 
				10,
				10,
				5,
				1, 
				"Akbar", 
				1.0f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"anakin", 
				10,
				10,
				5,//drop count
				1, 
				"Anakin", 
				1.0f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"anakinCw", 
				500,//sell
				500,//purchase
				5,//drop count
				1, 
				"Anakin_CW", 
				1.0f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"artoo", 
				2,//drop count
				2,//drop weighting
				1,//16x16 sheet
				2, 
				"Artoo", 
				1.0f, 
				UNIT_POWER_RATING.ENGINEER
			),
			new CharacterData(
				"battleDroidHeavy", 
				5, 
				5, 
				1,
				_cLayerActor,
				"Battle_Droid_Heavy", 
				1.0f, 
				UNIT_POWER_RATING.RATING_TWO
			),
			new CharacterData(
				"battleDroidLight", 
				3,//drop count
				3,//drop weighting
				1,//16x16 sheet
				_cLayerActor,
				"Battle_Droid_Light", 
				1.0f, 
				UNIT_POWER_RATING.RATING_ONE
			),
			new CharacterData(
				"cadBane", 
				500,//sell
				500,//purchase
				5,//drop count
				1, 
				"Cad_Bane", 
				1.0f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"commandoDroidHeavy", 
				2,//drop count
				2,//drop weighting
				1,//16x16 sheet
				2, 
				"Commando_Droid_Heavy", 
				1.0f, 
				UNIT_POWER_RATING.ENGINEER
			),
			new CharacterData(
				"commandoDroidLight", 
				2,//drop count
				2,//drop weighting
				1,//16x16 sheet
				2, 
				"Commando_Droid_Light", 
				1.0f, 
				UNIT_POWER_RATING.ENGINEER
			),
			new CharacterData(
				"dooku", 
				10,
				10,
				5,//drop count
				1, 
				"Count_Dooku", 
				1.0f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"gamGuard", 
				10,
				10,
				1,//drop count
				_cLayerActor,
				"Gam_Guard",
				1.0f, 
				UNIT_POWER_RATING.RATING_ONE
			),
			new CharacterData(
				"jangoFett", 
				500,//sell
				500,//purchase
				5,//drop count
				1, 
				"Jango_Fett", 
				1.0f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"obiWan", 
				500,//sell
				500,//purchase
				5,//drop count
				1, 
				"Obi_Wan_Kenobi", 
				1.0f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"poggle", 
				10,
				10,
				5,//drop count
				1, 
				"Poggle", 
				1.0f, 
				UNIT_POWER_RATING.ENGINEER
			),
			new CharacterData(
				"rex", 
				10,
				10,
				5,//drop count
				1, 
				"Rex", 
				1.0f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"threepio", 
				10,
				10,
				5,//drop count
				1, 
				"Threepio", 
				1.0f, 
				UNIT_POWER_RATING.ENGINEER
			),
			new CharacterData(
				"tiePilot", 
				10,
				10,
				5,//drop count
				5, 
				"Tie_Pilot", 
				1.0f, 
				UNIT_POWER_RATING.RATING_ONE
			),
			new CharacterData(
				"umbaranSoldier", 
				5,//drop count
				5,//drop weighting
				1,//16x16 sheet
				_cLayerActor, 
				"Umbaran_Soldier", 
				1.0f, 
				UNIT_POWER_RATING.RATING_TWO
			),
			new CharacterData(
				"yoda", 
				500,//sell
				500,//purchase
				5,//drop count
				1, 
				"Yoda", 
				1.0f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"z95Pilot", 
				10,
				10,
				5,//drop count
				5, 
				"Z95_Pilot", 
				1.0f, 
				UNIT_POWER_RATING.RATING_ONE
			),
			new CharacterData(
				"droideka",
				6,//sell
				6,//purchase
				1,//16 x 16 sheet num
				_cLayerActor,//layer
				"Droideka",//prefab name
				0.9f,//radii multiplier
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"at_st",
				10,//sell
				10,//purchase
				5,//16 x 16 sheet num
				_cLayerActor,//layer
				"AT_ST",//prefab name
				0.6f,//radii multiplier
				UNIT_POWER_RATING.RATING_TWO
			),
			new CharacterData(
				"rancor",
				10,
				10,
				5,//drop count
				1, 
				"Rancor", 
				1f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"maceWindu",
				500,//sell
				500,//purchase
				5,//drop count
				1, 
				"Mace_Windu", 
				1.0f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"cloneTrooper", 
				3, //sell
				3, //purchase
				1, //16 x 16
				_cLayerActor,
				"Clone_Trooper", 
				1.0f, 
				UNIT_POWER_RATING.RATING_ONE
			),
			new CharacterData(
				"grevious", 
				10, 
				10,
				5, 
				1, 
				"General_Grevious", 
				1.0f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"umbranHeavyCannon",
				10,//sell
				10,//purchase
				5,//16 x 16 sheet num
				_cLayerActor,//layer
				"UHC",//prefab name
				0.4f,//radii multiplier
				UNIT_POWER_RATING.RATING_TWO
			),

			//Vehicle
			new CharacterData(
				"barcSpeedor", 
				7,//drop count
				7,//drop weighting
				4,
				_cLayerActor,
				"BARC_Speeder",
				0.6f,
				UNIT_POWER_RATING.RATING_ONE
			),
			new CharacterData(
				"commandoDroidSpeedor", 
				7,//drop count
				7,//drop weighting
				4,
				_cLayerActor,
				"DroidSpeeder",
				0.6f,
				UNIT_POWER_RATING.RATING_ONE
			),

			//Ship
			new CharacterData(
				"z95Headhunter",
				45,
				45,
				8,//8 x 8 sheet num
				_cLayerActor,//layer
				"Z95Headhunter",//prefab name
				0.4f,//radii multiplier
				UNIT_POWER_RATING.RATING_TWO
			),
			new CharacterData(
				"aWing",
				20,
				20,
				5,
				_cLayerActor,
				"AWing",
				0.4f,
				UNIT_POWER_RATING.RATING_ONE
			),
			new CharacterData(
				"xWing",
				40,
				40,
				8,//8 x 8 sheet num
				_cLayerActor,//layer
				"XWing",//prefab name
				0.4f,//radii multiplier
				UNIT_POWER_RATING.RATING_TWO
			),
			new CharacterData(
				"tieFighter",
				40,
				40,
				8,//8 x 8 sheet num
				_cLayerActor,//layer
				"TieFighter",//prefab name
				0.4f,//radii multiplier
				UNIT_POWER_RATING.RATING_TWO
			),
			new CharacterData(
				"gauntlet",
				20,
				20,
				5,
				_cLayerActor,
				"Gauntlet",
				0.4f,
				UNIT_POWER_RATING.RATING_ONE
			),

			//Collateral
			new CharacterData(
				"collateral01", 
				0,//drop count
				0,//drop weighting
				3, // 32 x 16
				25,
				"Collateral_01",
				1.0f,
				UNIT_POWER_RATING.INVALID_RATING
			),

			new CharacterData(
				"at_te",
				15,//sell
				15,//purchase
				6,//16 x 16 sheet num
				_cLayerActor,//layer
				"AT_TE",//prefab name
				0.3f,//radii multiplier
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"cloneTrooperOfficer",
				3, //sell
				3, //purchase
				3, //64 x 32
				_cLayerActor,
				"Clone_Trooper_Officer", 
				1.0f, 
				UNIT_POWER_RATING.RATING_TWO
			),
			new CharacterData(
				"corpAllianceDroid",
				15,//sell
				15,//purchase
				6,//16 x 16 sheet num
				_cLayerActor,//layer
				"Corporate_Alliance_Droid",//prefab name
				1.0f,//radii multiplier
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"hsd",
				7,//sell
				7,//purchase
				4,//16 x 16 sheet num
				_cLayerActor,//layer
				"HSD",//prefab name
				1.0f,//radii multiplier
				UNIT_POWER_RATING.RATING_TWO
			),
			new CharacterData(
				"jabba",
				10,//sell
				10,//purchase
				5,//16 x 16 sheet num
				1,//layer
				"Jabba",//prefab name
				1.0f,//radii multiplier
				UNIT_POWER_RATING.RATING_THREE 
			),
			new CharacterData(
				"jek14", 
				500, 
				500,
				5, 
				1, 
				"JEK_14", 
				1f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"r5k6", 
				2,//drop count
				2,//drop weighting
				1,//16x16 sheet
				1, 
				"R5K6",
				1f, 
				UNIT_POWER_RATING.ENGINEER
			),
			new CharacterData(
				"superBattleDroid",
				5,//drop count
				5,//drop weighting
				1,//16x16 sheet
				_cLayerActor,
				"Super_Battle_Droid",
				1f, 
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"watto",
				10,//sell
				10,//purchase
				5,//16 x 16 sheet num
				1,//layer
				"Watto",//prefab name
				1.0f,//radii multiplier
				UNIT_POWER_RATING.RATING_THREE 
			),
			new CharacterData(
				"jabbaDoor",
				0,//drop count
				0,//drop weighting
				8,//16 x 16 sheet num
				1,//layer
				"JabbaDoor",//prefab name
				1.0f,//radii multiplier
				UNIT_POWER_RATING.INVALID_RATING 
			),

			new CharacterData(
				"obiWanCW",
				0,//sell
				0,//purchase
				5,//16 x 16 sheet num
				1,//layer
				"obiWanCW",//prefab name
				1.0f,//radii multiplier
				UNIT_POWER_RATING.RATING_THREE 
			),
			new CharacterData(
				"battleDroidLight02",
				3,//drop count
				3,//drop weighting
				1,//16x16 sheet
				_cLayerActor,
				"battleDroidLight02",
				1.0f, 
				UNIT_POWER_RATING.RATING_ONE
			),

			new CharacterData(
				"hh87Starhopper",
				0,//sell
				0,//purchase
				0,//16 x 16 sheet num
				_cLayerActor,//layer
				"hh87Starhopper",//prefab name
				1.0f,//radii multiplier
				UNIT_POWER_RATING.RATING_TWO 
			),
			new CharacterData(
				"jek14Astromech",
				2,//sell
				2,//purchase
				1,//16 x 16 sheet num
				_cLayerActor,//layer
				"jek14Astromech",//prefab name
				1.0f,//radii multiplier
				UNIT_POWER_RATING.ENGINEER
			),
			new CharacterData(
				"jek14Starfighter",
				45,
				45,
				8,//8 x 8 sheet num
				_cLayerActor,//layer
				"jek14Starfighter",//prefab name
				1.0f,//radii multiplier
				UNIT_POWER_RATING.RATING_THREE
			),
			new CharacterData(
				"mandalorianSpeeder", 
				7,//sell
				7,//purchase
				4,
				_cLayerActor,
				"Mandalorian_Speeder",
				1.0f,
				UNIT_POWER_RATING.RATING_ONE
			),
			new CharacterData(
				"dummyXWing", 
				0,//drop count
				0,//drop weighting
				5,
				1,
				"Dummy_XWing",
				1.0f,
				UNIT_POWER_RATING.INVALID_RATING
			),
			new CharacterData(
				"dummyTieFighter", 
				0,//drop count
				0,//drop weighting
				5,
				1,
				"Dummy_TieFighter",
				1.0f,
				UNIT_POWER_RATING.INVALID_RATING
			),
			new CharacterData(
				"collateral02", 
				0,//drop count
				0,//drop weighting
				3, // 32 x 16
				25,
				"Collateral_02",
				1.0f,
				UNIT_POWER_RATING.INVALID_RATING
			),
			new CharacterData(
				"collateral03", 
				0,//drop count
				0,//drop weighting
				3, // 32 x 16
				25,
				"Collateral_03",
				1.0f,
				UNIT_POWER_RATING.INVALID_RATING
			),
			new CharacterData(
				"collateral04", 
				0,//drop count
				0,//drop weighting
				3, // 32 x 16
				25,
				"Collateral_04",
				1.0f,
				UNIT_POWER_RATING.INVALID_RATING
			),
			new CharacterData(
				"wallCannon", 
				0,//drop count
				0,//drop weighting
				0, 
				5,
				"EmptyCharacter",
				1.0f,
				UNIT_POWER_RATING.RATING_TWO
			),
		};

		//Weapon Data
		public static readonly string[] _cWeaponNames =
		{
			"blasterHeavy01blue",
			"blasterHeavy01green",
			"blasterHeavy01red",
			"blasterLight01blue",
			"blasterLight01green",
			"blasterLight01red",
			"blasterAtSt",
			"blasterAtTe",
			"blasterBarcSpeedorGreen",
			"blasterBarcSpeedorBlue",
			"blasterDroidSpeedor",
			"blasterZ95Headhunter",
			"blasterAWing",
			"blasterXWing",
			"blasterTieFighter",
			"blasterGauntlet",
			"blasterDroidekaBlue",
			"blasterDroidekaRed",
			"blasterUmbranHeavyCannon",
			"blasterCorpAllDroid",
			"blasterHSD",
			"obiWanBlasterLight01green",
			"blaster501CloneTrooper",
			"blasterUmbaraanSoldier",
			"yodaBlasterLight01green",
			"maceBlasterLight01blue",
			"blasterCloneTrooper",
			"blasterWallCannon",
			"lightning01",
			"lightsabre01",
			"lightsabre02",
			"lightsabre03",
			"lightsabre04",
			"lightsabre05",
			"obiWanLightsabre01",
			"greviousLightsabre01",
			"greviousLightsabre03",
			"staff01",
			"staff02",
			"rancorArm",
			"axe",
		};

		//Ammo Names
		public static readonly string[] _cAmmoNames =
		{
			"blueLaser",
			"greenLaser",
			"redLaser",
			"blueLaserLarge",
			"greenLaserLarge",
			"redLaserLarge",
			"blueLaserMassive",
			"greenLaserMassive",
			"redLaserMassive",
		};

		//Planets
		public static readonly string[] _cPlanetNames =
		{
			"CORUSCANT",
			"TATOOINE",
			"GEONOSIS",
			"CORUSCANT2",
		};

		//Actor Groups
		public static readonly string[] _cGroupNames =
		{
			"troop",
			"vehicle",
			"ship",
			"static",
		};

		//Rank Effect Names
		public static readonly string[] _cRankEffectNames =
		{
			"health",
			"damage",
			"speed",
			"rate",
			"cone"
		};

		//Rank Text Ids
		public static readonly string[] _cRankTextIdNames =
		{
			"ONE",
			"TWO",
			"THREE",
			"FOUR",
			"FIVE",
			"SIX",
			"SEVEN",
			"EIGHT",
			"NINE"
		};

		//Level Names
		public static readonly string[] _cMissionLevelNames =
		{
			//Coruscant
			"LEGSWYC_Coruscant_Exterior_L01",
			"LEGSWYC_Coruscant_Exterior_L02",
			"LEGSWYC_Coruscant_Exterior_L03",
			"Level 1-5 Jedi Vaults",

			//Tatooine
			"Level 6 - Tatooine Desert 1",
			"Level 7 - Tatooine Desert to Wattos Junk Shop",
			"Level 9 - Tatooine Desert to Jabba's Palace",
			"Level 10 - Jabba's Palace Rancor Pit",
			
			//Geonosis
			"Geonosis_External_level01",
			"Geonosis_Passages",
			"Geonosis_Arena",

			//Coruscat2
			"Level_12_Space_Battle_01",
			"Level_13_Capital_Ship_Battle",
			"Level_14_Space_Escort_Battle",
			"LEGSWYC_Coruscant_Exterior_FinalBattle",

			//Bonus Missions
			"Coruscant_Space_Mini_Battle",
			"LEGSWYC_Coruscant_Interior_Bonus",
			"Kamino_Space_Battle_Mini_Level_C",
			"Geonosis_Arena_Bonus",
			"Rancor_Bonus_Mission",
		};

		//Movie names per level, an intro row and an outro row, each with four entries
		public static readonly string[,,] _cMovieNames =
		{
			//level 1
			{
				{_cInvalidString, "Level_01_Intro_Jedi", "Level_01_Intro_Sith", _cInvalidString},   
				{_cInvalidString, "Level_01_Outro", "Level_01_Outro", _cInvalidString},    
			},
			//level 2
			{
				{_cInvalidString, "Level_02_Intro", "Level_02_Intro", _cInvalidString},   
				{_cInvalidString, "Level_02_Outro_Jedi", _cInvalidString, _cInvalidString},   
			},
			//level 3
			{
				{_cInvalidString, "Level_03_Intro", "Level_03_Intro", _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},     
			},
			//level 4
			{
				{_cInvalidString, "Level_04_Intro_Jedi", "Level_04_Intro_Sith", _cInvalidString},   
				{_cInvalidString, "Level_04_Outro", "Level_04_Outro", _cInvalidString},   
			},
			//level 5
			{
				{_cInvalidString, "Level_05_Intro_Jedi", "Level_05_Intro_Sith", _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},     
			},
			//level 6
			{
				{_cInvalidString, "Level_06_Intro", "Level_06_Intro", _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},     
			},
			//level 7
			{
				{_cInvalidString, "Level_07_Intro", "Level_07_Intro", _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},     
			},
			//level 8
			{
				{_cInvalidString, "Level_08_Intro", "Level_08_Intro", _cInvalidString},   
				{_cInvalidString, "Level_08_Outro_Jedi", "Level_08_Outro_Sith", _cInvalidString},    
			},
			//level 9
			{
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},    
			},
			//level 10
			{
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},    
			},
			//level 11
			{
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},    
			},
			//level 12
			{
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},    
			},
			//level 13
			{
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},    
			},
			//level 14
			{
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},    
			},
			//level 15
			{
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},    
			},
			//level 16
			{
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},    
			},
			//level 17
			{
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},    
			},
			//level 18
			{
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},    
			},
			//level 19
			{
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},    
			},
			//level 20
			{
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},   
				{_cInvalidString, _cInvalidString, _cInvalidString, _cInvalidString},    
			},
		};

		//LANGUAGE FUNCTIONS############################################################################

		/*	Maps the language string reported by the device to the code used as folder names for the localisation data package.
			Unknown strings fall back to EN_UK.*/
		public static string LookUp_OUR_LocalisationLanguageCode(string languageString)
		{
			// Every path through the switch below assigns this, because the switch has a default
			// case, so the empty starting value is never returned.
			string resultantLanguageString = string.Empty;

			// Matching is exact and case-sensitive. "deu" gives "DE", but "DE", "de-DE" and
			// "fr-FR" all fall through to the default case. A null argument matches no case and
			// also falls to the default.
			switch(languageString)
			{
				//FRENCH
				case "fre":
				case "fra":
				case "fr":
					// The three French spellings "fre", "fra" and "fr" all give the same folder
					// code.
					resultantLanguageString = "FR";
					break;

				//GERMAN
				case "gsw"://swiss german
				case "ger":
				case "deu":
				case "de":
				case "nds"://low german, more commonly known as low saxon
				case "gmh"://middle high german
				case "goh"://old high german
				case "gem"://proto-germanic
					// Several historical German varieties are mapped onto the modern German folder
					// as well.
					resultantLanguageString = "DE";
					break;

				//DUTCH
				case "dut":
				case "nld":
				case "nl":
				case "dum"://middle dutch
				// Only the exact combined string "dut/nld" is matched here. The code does not
				// split on the slash.
				case "dut/nld":
					resultantLanguageString = "NL";
					break;

				//ITALIAN
				case "ita":
				case "it":
					resultantLanguageString = "IT";
					break;

				//SPANISH
				case "spa":
				case "es":
				case "lad"://ladino, a language linked to spanish and judeo-spanish
					resultantLanguageString = "ES";
					break;

				//DANISH
				case "dan":
				case "da":
					resultantLanguageString = "DA";
					break;

				//CZECH
				case "cs":
				// As with Dutch, the combined form "cze/ces" is matched as one literal string.
				case "cze/ces":
				case "cze":
				case "ces":
					resultantLanguageString = "CS";
					break;

				//FINISH
				case "fi":
				case "fin":
					resultantLanguageString = "FI";
					break;

				//HUNGARIAN
				case "hu":
				case "hun":
					resultantLanguageString = "HU";
					break;

                //JAPANESE
                case "ja":
                case "jpn":
                    // The output code is not always the input upper-cased. "ja" becomes "JP", not
                    // "JA".
                    resultantLanguageString = "JP";
                    break;

				//KOREAN
				case "ko":
				case "kor":
					resultantLanguageString = "KO";
					break;

				//NORSEGE
				case "nb":
				case "nob":
				case "no":
				case "nor":
				case "nno":
				case "nn":
					// Both written forms of Norwegian ("nb"/"nob" and "nn"/"nno") and the generic
					// "no"/"nor" share the single "NO" folder.
					resultantLanguageString = "NO";
					break;

				//POLISH
				case "pl":
				case "pol":
					resultantLanguageString = "PL";
					break;

				//RUSSIAN
				case "ru":
				case "rus":
					resultantLanguageString = "RU";
					break;

				//SWEDISH
				case "sv":
				case "swe":
					resultantLanguageString = "SV";
					break;

				//CHINESE
				case "zh":
				case "zho":
				case "chi":
				case "chi/zho":
				// "zhsi" is matched in lower case only. An upper-case "ZHSI" passed back in would
				// fall to EN_UK.
				case "zhsi":
				case "zh-Hans"://Chinese, simplified
				case "zh-Hant"://Chinese, traditional
					// Simplified and traditional Chinese both resolve to the same "ZHSI" folder.
					resultantLanguageString = "ZHSI";
					break;

				//ENGLISH UK
				default:
					resultantLanguageString = "EN_UK";//en is catered for here but this is the default output
					break;
			}
			// Logs every lookup, including the ones that fall back to the default. String
			// concatenation turns a null input into an empty string here, so the log call itself
			// cannot throw.
			Debug.Log("Localisation Lookup - Device String Passed: " + languageString + " Our String Returned: " + resultantLanguageString);
			return resultantLanguageString;
		}

		//STATIC LOOKUP FUNCTIONS#######################################################################

		//Character Lookup Functions
		public static string GetCharacterNameFromType(CHARACTER charType)
		{
			// The enum value is used directly as an array index, so charType must fall within 0 to
			// _cCharacterData.Length - 1. Any other value throws IndexOutOfRangeException.
			return _cCharacterData[(int)charType].name;
		}
		public static CHARACTER GetCharacterTypeFromName(string charName)
		{
			// Linear scan that counts entries until a name matches. For example, "artoo" is the
			// fifth entry, so the result is (CHARACTER)4. Comparison is case-sensitive, the first
			// duplicate wins, and a miss returns INVALID_CHARACTER.
			int characterIndex = 0;
			foreach (CharacterData data in _cCharacterData)
			{
				if (data.name == charName)
				{
					return (CHARACTER)characterIndex;
				}
				++characterIndex;
			}
			return CHARACTER.INVALID_CHARACTER;
		}

		//Class Lookup Functions
		public static string GetClassNameFromType(CLASS classType)
		{
			// Uses the same cast-as-index rule. _cClassNames has five entries, so classType must
			// be 0 to 4.
			return _cClassNames[(int)classType];
		}
		public static int GetCharacterDropCountFromType(CHARACTER charType)
		{
			// Reads the currencyDropCount field of the entry at the enum's index. Which
			// constructor argument fills that field is decided inside CharacterData, not by the
			// inline comments in the table above.
			return _cCharacterData[(int)charType].currencyDropCount;
		}
		public static int GetCharacterPurchaseValueFromType(CHARACTER charType)
		{
			// Reads purchaseValue from the same table entry, so it has the same index bounds as
			// GetCharacterNameFromType.
			return _cCharacterData[(int)charType].purchaseValue;
		}
		public static int GetCharacterSellValueFromType(CHARACTER charType)
		{
			// Reads sellValue from the same table entry, so it has the same index bounds as
			// GetCharacterNameFromType.
			return _cCharacterData[(int)charType].sellValue;
		}
		public static CLASS GetClassTypeFromName(string className)
		{
			// Scans _cClassNames in order. For example, "dummyTarget" is the fifth string, so the
			// result is (CLASS)4. An unmatched name gives INVALID_CLASS.
			int classIndex = 0;
			foreach (string nameString in _cClassNames)
			{
				if (nameString == className)
				{
					return (CLASS)classIndex;
				}
				++classIndex;
			}
			return CLASS.INVALID_CLASS;
		}

		//Group Lookup Functions
		public static GROUP GetGroupTypeFromCharacterType(CHARACTER characterType)
		{
			// This mapping is a hand-written switch, not a table, so every new CHARACTER value has
			// to be added here explicitly to get a group.
			switch(characterType)
			{
				//TROOPS
				case CHARACTER._501ST_CLONE:
				case CHARACTER.AKBAR:
				case CHARACTER.ANAKIN:
				case CHARACTER.ANAKIN_CW:
				case CHARACTER.ARTOO:
				case CHARACTER.BATTLE_DROID_HEAVY:
				case CHARACTER.BATTLE_DROID_LIGHT:
				case CHARACTER.CAD_BANE:
				case CHARACTER.COMMANDO_DROID_HEAVY:
				case CHARACTER.COMMANDO_DROID_LIGHT:
				case CHARACTER.DOOKU:
				case CHARACTER.GAM_GUARD:
				case CHARACTER.JANGO_FETT:
				case CHARACTER.OBI_WAN:
				case CHARACTER.POGGLE:
				case CHARACTER.REX:
				case CHARACTER.THREEPIO:
				case CHARACTER.TIE_PILOT:
				case CHARACTER.UMBARAN_SOLDIER:
				case CHARACTER.YODA:
				case CHARACTER.Z95_PILOT:
				// DROIDEKA is grouped as TROOP here but classed as VEHICLE by
				// GetClassTypeFromCharacterType. The group and class mappings are separate and do
				// not always agree.
				case CHARACTER.DROIDEKA:
				case CHARACTER.MACE_WINDU:
				case CHARACTER.CLONE_TROOPER:
				case CHARACTER.GREVIOUS:
				case CHARACTER.CLONE_TROOPER_OFFICER:
				// JABBA is a TROOP group member here but has VEHICLE class below.
				case CHARACTER.JABBA:
				case CHARACTER.JEK_14:
				case CHARACTER.R5K6:
				case CHARACTER.SUPER_BATTLE_DROID:
				case CHARACTER.WATTO:
				// WALL_CANNON is a troop in both this mapping and the class mapping.
				case CHARACTER.WALL_CANNON:
				{
					return GROUP.TROOP;
				}
				//VEHICLES
				case CHARACTER.AT_ST:
				// RANCOR is placed in GROUND_VEHICLE here and in the VEHICLE class below.
				case CHARACTER.RANCOR:
				case CHARACTER.UMBRAN_HEAVY_CANNON:
				// BARC_SPEEDOR, COMMANDO_DROID_SPEEDOR and MANDALORIAN_SPEEDER are GROUND_VEHICLE
				// here but SHIP class in GetClassTypeFromCharacterType.
				case CHARACTER.BARC_SPEEDOR:
				case CHARACTER.COMMANDO_DROID_SPEEDOR:
				case CHARACTER.AT_TE:
				case CHARACTER.CORP_ALLIANCE_DROID:
				case CHARACTER.HSD:
				case CHARACTER.MANDALORIAN_SPEEDER:
				{
					return GROUP.GROUND_VEHICLE;
				}
				//SHIPS
				case CHARACTER.Z95_HEADHUNTER:
				case CHARACTER.A_WING:
				case CHARACTER.X_WING:
				case CHARACTER.TIE_FIGHTER:
				case CHARACTER.GAUNTLET:
				{
					return GROUP.AIR_SHIP;
				}
				//COLLATERAL
				case CHARACTER.COLLATERAL_01:
				// JABBA_DOOR has a group here but no case in GetClassTypeFromCharacterType, where
				// it logs an error and gets INVALID_CLASS.
				case CHARACTER.JABBA_DOOR:
				{
					return GROUP.STATIC;
				}
			}
			// Characters not listed above, such as DUMMY_XWING, COLLATERAL_02 to 04 and the later
			// additions like HH87_STARHOPPER, land here. They log an error
			// and get INVALID_GROUP.
			Debug.LogError("GameDefines::GetGroupTypeFromCharacterType - unknown character type, invalid result will be returned. Character: " + characterType.ToString());
			return GROUP.INVALID_GROUP;
		}
		public static CLASS GetClassTypeFromCharacterType(CHARACTER characterType)
		{
			// Like the group mapping, this switch must be extended by hand for each new character.
			// Unlike the group mapping, it covers DUMMY_XWING, DUMMY_TIE_FIGHTER and COLLATERAL_02
			// to 04.
			switch(characterType)
			{
				//TROOPS
				case CHARACTER._501ST_CLONE:
				case CHARACTER.AKBAR:
				case CHARACTER.ANAKIN:
				case CHARACTER.ANAKIN_CW:
				case CHARACTER.ARTOO:
				case CHARACTER.BATTLE_DROID_HEAVY:
				case CHARACTER.BATTLE_DROID_LIGHT:
				case CHARACTER.CAD_BANE:
				case CHARACTER.COMMANDO_DROID_HEAVY:
				case CHARACTER.COMMANDO_DROID_LIGHT:
				case CHARACTER.DOOKU:
				case CHARACTER.GAM_GUARD:
				case CHARACTER.JANGO_FETT:
				case CHARACTER.OBI_WAN:
				case CHARACTER.POGGLE:
				case CHARACTER.REX:
				case CHARACTER.THREEPIO:
				case CHARACTER.TIE_PILOT:
				case CHARACTER.UMBARAN_SOLDIER:
				case CHARACTER.YODA:
				case CHARACTER.Z95_PILOT:
				case CHARACTER.MACE_WINDU:
				case CHARACTER.CLONE_TROOPER:
				case CHARACTER.GREVIOUS:
				case CHARACTER.CLONE_TROOPER_OFFICER:
				case CHARACTER.JEK_14:
				case CHARACTER.R5K6:
				case CHARACTER.SUPER_BATTLE_DROID:
				case CHARACTER.WATTO:
				case CHARACTER.WALL_CANNON:
				{
					return CLASS.TROOP;
				}
				//VEHICLES
				case CHARACTER.DROIDEKA:
				case CHARACTER.AT_ST:
				case CHARACTER.RANCOR:
				case CHARACTER.UMBRAN_HEAVY_CANNON:
				case CHARACTER.AT_TE:
				case CHARACTER.CORP_ALLIANCE_DROID:
				case CHARACTER.HSD:
				case CHARACTER.JABBA:
				{
					return CLASS.VEHICLE;
				}
				//SHIPS
				case CHARACTER.BARC_SPEEDOR:
				case CHARACTER.COMMANDO_DROID_SPEEDOR:
				case CHARACTER.Z95_HEADHUNTER:
				case CHARACTER.A_WING:
				case CHARACTER.X_WING:
				case CHARACTER.TIE_FIGHTER:
				case CHARACTER.GAUNTLET:
				case CHARACTER.MANDALORIAN_SPEEDER:
				{
					return CLASS.SHIP;
				}
				//COLLATERAL
				case CHARACTER.COLLATERAL_01:
				// Both dummy ships share the COLLATERAL class with the collateral props.
				case CHARACTER.DUMMY_XWING:
				case CHARACTER.DUMMY_TIE_FIGHTER:
				case CHARACTER.COLLATERAL_02:
				case CHARACTER.COLLATERAL_03:
				case CHARACTER.COLLATERAL_04:
				{
					return CLASS.COLLATERAL;
				}
			}
			// Any character not listed above, such as JABBA_DOOR, logs an error and gets
			// INVALID_CLASS instead of throwing.
			Debug.LogError("GameDefines::GetClassTypeFromCharacterType - unknown character type, invalid result will be returned. Character: " + characterType.ToString());
			return CLASS.INVALID_CLASS;
		}

		//Weapon Lookup Functions
		public static string GetWeaponNameFromType(WEAPON weaponType)
		{
			// Uses the cast-as-index rule, so the WEAPON enum's numeric order must follow
			// _cWeaponNames. An out-of-range value throws.
			return _cWeaponNames[(int)weaponType];
		}
		public static WEAPON GetWeaponTypeFromName(string weaponName)
		{
			// A linear, case-sensitive scan that returns the first matching position, or
			// INVALID_WEAPON on a miss.
			int weaponIndex = 0;
			foreach (string nameString in _cWeaponNames)
			{
				if (nameString == weaponName)
				{
					return (WEAPON)weaponIndex;
				}
				++weaponIndex;
			}
			return WEAPON.INVALID_WEAPON;
		}

		//Ammo Lookup Functions
		public static string GetAmmoNameFromType(AMMO ammoType)
		{
			// _cAmmoNames has nine entries, so ammoType must be 0 to 8 or the indexing throws.
			return _cAmmoNames[(int)ammoType];
		}
		public static AMMO GetAmmoTypeFromName(string ammoName)
		{
			// For example, "redLaser" is the third entry, so the result is (AMMO)2. An unmatched
			// name gives INVALID_AMMO.
			int ammoIndex = 0;
			foreach (string nameString in _cAmmoNames)
			{
				if (nameString == ammoName)
				{
					return (AMMO)ammoIndex;
				}
				++ammoIndex;
			}
			return AMMO.INVALID_AMMO;
		}

		//Group Lookup Functions
		public static string GetGroupNameFromType(GROUP groupType)
		{
			// _cGroupNames has four entries in the order troop, vehicle, ship, static. This relies
			// on GROUP's numeric values following that same order.
			return _cGroupNames[(int)groupType];
		}
		public static GROUP GetGroupTypeFromName(string groupName)
		{
			// A case-sensitive scan. "vehicle" gives (GROUP)1, and a miss gives INVALID_GROUP.
			int groupIndex = 0;
			foreach (string nameString in _cGroupNames)
			{
				if (nameString == groupName)
				{
					return (GROUP)groupIndex;
				}
				++groupIndex;
			}
			return GROUP.INVALID_GROUP;
		}

		//WEAPON REFLECT LOOK UP
		public static bool CanGroupTypeAmmoBeReflected(GROUP group)
		{
			// Only AIR_SHIP is excluded. Every other value, including INVALID_GROUP, reaches the
			// final return true.
			switch(group)
			{
				case GROUP.AIR_SHIP:
				{
					return false;
				}
			}
			return true;
		}

		//Rank Effect Lookup Functions
		public static string GetRankEffrectNameFromType(RANK_EFFECT rankEffect)
		{
			// _cRankEffectNames has five entries, so rankEffect must be 0 to 4.
			return _cRankEffectNames[(int)rankEffect];
		}
		public static RANK_EFFECT GetRankEffectTypeFromName(string rankEffectName)
		{
			// Returns the first match by position. For example, "rate" gives (RANK_EFFECT)3, and a
			// miss gives INVALID_RANK_EFFECT.
			int effectIndex = 0;
			foreach (string nameString in _cRankEffectNames)
			{
				if (nameString == rankEffectName)
				{
					return (RANK_EFFECT)effectIndex;
				}
				++effectIndex;
			}
			return RANK_EFFECT.INVALID_RANK_EFFECT;
		}

		//Planets
		public static string GetPlanetNameFromType(PLANET planet)
		{
			// _cPlanetNames has four entries, so planet must be 0 to 3. INVALID_PLANET passed in
			// here is not guarded.
			return _cPlanetNames[(int)planet];
		}
		public static PLANET GetPlanetTypeFromName(string planetName)
		{
			// Names are upper case, so "coruscant" would not match and would return
			// INVALID_PLANET.
			int index = 0;
			foreach (string nameString in _cPlanetNames)
			{
				if (nameString == planetName)
				{
					return (PLANET)index;
				}
				++index;
			}
			return PLANET.INVALID_PLANET;
		}

		//Maps a Mission to a Planet
		public static PLANET GetPlanetTypeFromMissionType(MISSION mission)
		{
			// Each bonus mission is attached to a planet: BONUS_1 and BONUS_2 to CORUSCANT,
			// BONUS_3 to TATOOINE, BONUS_4 to GEONOSIS and BONUS_5 to CORUSCANT2. A mission not
			// listed, such as NO_MISSION, returns INVALID_PLANET without logging.
			switch(mission)
			{
				//planet 1
				case MISSION.CORUSCANT_1:
				case MISSION.CORUSCANT_2:
				case MISSION.CORUSCANT_3:
				case MISSION.CORUSCANT_4:

				case MISSION.BONUS_1:
				case MISSION.BONUS_2:
				{
					return PLANET.CORUSCANT;
				}

				//planet 2
				case MISSION.TATOOINE_1:
				case MISSION.TATOOINE_2:
				case MISSION.TATOOINE_3:
				case MISSION.TATOOINE_4:

				case MISSION.BONUS_3:
				{
					return PLANET.TATOOINE;
				}

				//planet 3
				case MISSION.GEONOSIS_1:
				case MISSION.GEONOSIS_2:
				case MISSION.GEONOSIS_3:
				case MISSION.BONUS_4:
				{
					return PLANET.GEONOSIS;
				}

				//planet 4
				case MISSION.CORUSCANT2_1:
				case MISSION.CORUSCANT2_2:
				case MISSION.CORUSCANT2_3:
				case MISSION.CORUSCANT2_4:

				case MISSION.BONUS_5:
				{
					return PLANET.CORUSCANT2;
				}
			}
			return PLANET.INVALID_PLANET;
		}
		public static bool IsPlanetImplemented(PLANET planet)
		{
			// The cheat check comes first, so with UNLOCK_ALL active every planet counts as
			// implemented, even INVALID_PLANET. This line reads CheatMonitor._pInstance with no
			// null check, so that instance must exist before the first call.
			if(CheatMonitor._pInstance.HasCheatBeenActivated(CheatMonitor.CHEAT.UNLOCK_ALL))
			{
				return true;
			}

			// Without the cheat, only CORUSCANT and TATOOINE return true.
			switch(planet)
			{
				//Implemented
				case PLANET.CORUSCANT:
				case PLANET.TATOOINE:
				{
					return true;
				}
			}
			return false;
		}
		public static bool IsMissionImplemented(MISSION mission)
		{
			// Combines the two lookups above. For example, GEONOSIS_2 maps to GEONOSIS, which
			// gives false unless the cheat is active. A mission with no planet gives
			// INVALID_PLANET, which gives false under the same condition.
			return IsPlanetImplemented(GetPlanetTypeFromMissionType(mission));
		}

		public static bool IsMissionAvailableOnPlatform(MISSION mission)
		{
			// Editor and web player builds hide BONUS_2. Every other platform hides BONUS_1
			// instead, so exactly one bonus mission is withheld on each platform.
			if(Application.isEditor || Application.isWebPlayer)
			{
				if(mission == MISSION.BONUS_2)
				{
					return false;
				}
				return true;
			}

			// Reached only outside the editor and web player. Every mission except BONUS_1 is
			// available here.
			if(mission == MISSION.BONUS_1)
			{
				return false;
			}
			return true;
		}

		public static string GetLetterIdentifierForMission(MISSION mission )
		{
			// Only the five bonus missions get a letter, assigned in order A to E. All other
			// missions get _cInvalidString.
			switch(mission)
			{
				case MISSION.BONUS_1: { return "A"; }
				case MISSION.BONUS_2: { return "B"; }          
				case MISSION.BONUS_3: { return "C"; }
				case MISSION.BONUS_4: { return "D"; }
				case MISSION.BONUS_5: { return "E"; }
			}
			return _cInvalidString;
		}

		//looks up and returns a misisons anme via it's mission id
		public static string GetMissionNameFromType(MISSION mission)
		{
			// Indexes _cMissionLevelNames, which has twenty entries. For example, mission index 0
			// gives "LEGSWYC_Coruscant_Exterior_L01". A value outside 0 to 19 throws.
			return _cMissionLevelNames[(int)mission];
		}
		public static MISSION GetMissionTypeFromLevelName(string missionLevelName)
		{
			// Matches the full scene name exactly. For example, "Geonosis_Arena" is the eleventh
			// entry, so the result is (MISSION)10. A miss gives NO_MISSION.
			int missionIndex = 0;
			foreach (string nameString in _cMissionLevelNames)
			{
				if (nameString == missionLevelName)
				{
					return (MISSION)missionIndex;
				}
				++missionIndex;
			}
			return MISSION.NO_MISSION;
		}

		//looks up and returns a mission via the name of its enum value
		public static MISSION GetMissionTypeFromMissionEnumName(string enumNameString)
		{
			// The loop bound, NUM_MISSIONS (20), matches the count of entries in _cMissionLevelNames;
			// an enum name whose value is 20 or above is never matched and gives NO_MISSION.
			for(int i = 0; i < (int)MISSION.NUM_MISSIONS; ++i)
			{
				// Compares against the enum member's own name as returned by ToString, such as
				// "TATOOINE_2". The comparison is case-sensitive.
				if(enumNameString == ((MISSION)i).ToString())
				{
					return (MISSION)i;
				}
			}
			return MISSION.NO_MISSION;
		}

		public static bool IsLastMissionOnPlanet(MISSION mission)
		{
			// Only the four named missions return true. Bonus missions and all other missions
			// return false, even when they are the last one played on a planet.
			switch(mission)
			{
				//planet 2
				case MISSION.TATOOINE_4:
				{
					return true;
				}
				//planet 3
				case MISSION.GEONOSIS_3:
				{
					return true;
				}

				//planet 1
				case MISSION.CORUSCANT_4:
				{
					return true;
				}

				//planet 4
				case MISSION.CORUSCANT2_4:
				{
					return true;
				}
			}
			return false;
		}

		public static MISSION GetFirstMissionOnPlanet(PLANET planet)
		{
			// CORUSCANT has no case of its own and is handled by the default. INVALID_PLANET and
			// any other unlisted value therefore also get CORUSCANT_1.
			switch(planet)
			{
				//planet 2
				case PLANET.TATOOINE:
				{
					return MISSION.TATOOINE_1;
				}
				//planet 3
				case PLANET.GEONOSIS:
				{
					return MISSION.GEONOSIS_1;
				}
				//planet 4
				case PLANET.CORUSCANT2:
				{
					return MISSION.CORUSCANT2_1;
				}
				//planet 1
				default:
				{
					return MISSION.CORUSCANT_1;
				}
			}
		}

		//MATHS HELPER FUNCTIONS########################################################################
		static public bool IsApproximately(float a, float b, float tolerance)
		{
			// Uses a strict less-than. For example, with a = 1.0, b = 1.05 and tolerance 0.1, the
			// difference 0.05 is below 0.1, so the result is true. A difference exactly equal to
			// the tolerance gives false, and a tolerance of 0 always gives false.
			return Mathf.Abs(a - b) < tolerance;
		}
		static public bool IsApproximately(Vector3 a, Vector3 b, float tolerance)
		{
			// Each axis is checked on its own, so the accepted region is a cube, not a sphere.
			// With a tolerance of 0.1, an offset of (0.09, 0.09, 0.09) passes even though its
			// length is about 0.156.
			return (Mathf.Abs(a.x - b.x) < tolerance && Mathf.Abs(a.y - b.y) < tolerance && Mathf.Abs(a.z - b.z) < tolerance);
		}

		//LAYER/ALLEGIENCE FUNCTIONS####################################################################
		public static bool IsActorLayer(int layer)
		{
			// Five layers count as actor layers: actor, Sith, Jedi, unit click box and collateral.
			// Every other layer number, including the default layer 0, returns false.
			if(layer == _cLayerActor || layer == _cLayerSith || layer == _cLayerJedi || layer == _cLayerUnitClickBox || layer == _cLayerCollateral)
			{
				return true;
			}
			return false;
		}
		public static int GetLayerForAllegiance(ALLEGIANCE allegiance)
		{
			// JEDI maps to layer 13 and SITH to layer 12. Any other allegiance falls through to
			// the general actor layer 10.
			switch(allegiance)
			{
				case ALLEGIANCE.JEDI:	{ return _cLayerJedi; }
				case ALLEGIANCE.SITH:	{ return _cLayerSith; }
			}
			return _cLayerActor;
		}

		//UNITY FUNCTION LIB############################################################################
		public static void SetLayerRecursively(GameObject obj, int newLayer)
		{
			// Unity's overloaded == on a GameObject also treats destroyed objects as null, so a
			// destroyed object is skipped here as well.
			if(obj == null)
			{
				return;
			}

			obj.layer = newLayer;

			// Enumerating a Transform yields only its direct children. The recursive call below
			// carries the new layer down each branch, so the recursion depth equals the depth of
			// the hierarchy.
			foreach(Transform child in obj.transform)
			{
				// A null child is skipped, and its siblings are still processed.
				if(child == null)
				{
					continue;
				}
				SetLayerRecursively(child.gameObject, newLayer);
			}
		}
	}
}
