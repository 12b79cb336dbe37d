using System.Collections.Generic;
using System.Globalization;
using DeepThought;
using GlobalDefines;
using UnityEngine;

/// <summary>
/// The game's data: the game data asset (characters, missions) and the player's progress, kept
/// per side and saved through the SaveDataFacade.
/// </summary>
public class GameDataFacade : Facade
{
	/// <summary>
	/// The first two are game data, the player's last mission per side; the rest are per mission.
	/// </summary>
	public enum DATA_PARAM
	{
		PLAYER_JEDI_LAST_LVL_ID = 0,
		PLAYER_SITH_LAST_LVL_ID = 1,
		LVL_STARS,
		DATA_START_LEVELS,
	}

	private const string _cGameDataPath = "Data/gameData";
	private const string _cKeyHasPlayedAMission = "hasPlayedAMission";
	private const string _cKeyHasUnlockedBonusMissions = "hasUnlockedBonusMissions";

	private Neuron _gameData;
	private Dictionary<string, string> _levelProgress = new Dictionary<string, string>();
	private Dictionary<string, string> _menuData = new Dictionary<string, string>();
	private Value _value = new Value(null, string.Empty);

	public GameDataFacade(Neuron parent, CreationParameters param) : base(parent, param)
	{
		GlobalInGameData._pGameDataFacade = this;
	}

	#region Loading and saving
	public void LoadAllData()
	{
		TextAsset data = Resources.Load(_cGameDataPath) as TextAsset;
		if (data == null)
		{
			Debug.LogError("GameDataFacade::LoadAllData - no game data at " + _cGameDataPath);
			return;
		}
		_gameData = Neuron.Build(null, System.Xml.Linq.XElement.Parse(data.text));

		SaveDataFacade saves = Facades<SaveDataFacade>.Instance;
		_levelProgress = saves.Load(GameDefines._cSaveTarget_LevelProg);
		if (_levelProgress.Count == 0)
		{
			// At first only the first mission is unlocked, for either side.
			_levelProgress[Key(ALLEGIANCE.JEDI, MISSION.CORUSCANT_1, DATA_PARAM.DATA_START_LEVELS)] = "1";
			_levelProgress[Key(ALLEGIANCE.SITH, MISSION.CORUSCANT_1, DATA_PARAM.DATA_START_LEVELS)] = "1";
		}

		_menuData = saves.Load(GameDefines._cSaveTarget_MenuData);
		GlobalInGameData._pHasPlayedAMission = _menuData.ContainsKey(_cKeyHasPlayedAMission) && _menuData[_cKeyHasPlayedAMission] == "1";
		GlobalInGameData._pHasUnlockedBonusMissions = _menuData.ContainsKey(_cKeyHasUnlockedBonusMissions) && _menuData[_cKeyHasUnlockedBonusMissions] == "1";

		RankMonitor.LoadData();
		if (AchievementSystem.Instance != null)
		{
			AchievementSystem.Instance.LoadData();
		}
		Debug.Log("GameDataFacade::LoadAllData - game data and saves loaded");
	}

	public void Save(string target)
	{
		if (target == GameDefines._cSaveTarget_LevelProg)
		{
			Facades<SaveDataFacade>.Instance.Save(target, _levelProgress);
		}
		else if (target == GameDefines._cSaveTarget_MenuData)
		{
			_menuData[_cKeyHasPlayedAMission] = GlobalInGameData._pHasPlayedAMission ? "1" : "0";
			_menuData[_cKeyHasUnlockedBonusMissions] = GlobalInGameData._pHasUnlockedBonusMissions ? "1" : "0";
			Facades<SaveDataFacade>.Instance.Save(target, _menuData);
		}
		else
		{
			Debug.LogWarning("GameDataFacade::Save - unknown save target " + target);
		}
	}
	#endregion

	#region Progress
	private static string Key(ALLEGIANCE allegiance, MISSION mission, DATA_PARAM param)
	{
		if (allegiance == ALLEGIANCE.USE_DEFAULT)
		{
			allegiance = ActorAllegiance._pPlayerAllegiance;
		}
		return allegiance + "." + mission + "." + param;
	}

	private static bool Manage(Dictionary<string, string> data, string key, bool set, ref Value value)
	{
		if (set)
		{
			data[key] = value.getNumber().ToString(CultureInfo.InvariantCulture);
			return true;
		}
		string stored;
		if (!data.TryGetValue(key, out stored))
		{
			return false;
		}
		value.setText(stored);
		return true;
	}

	/// <summary>
	/// Reads (set false) or writes (set true) a mission's value for a side. Every mission has a
	/// value: one never saved reads 0 (locked, no stars).
	/// </summary>
	public bool ManageLevelData(bool set, DATA_PARAM param, ref Value value, MISSION mission, ALLEGIANCE allegiance = ALLEGIANCE.USE_DEFAULT)
	{
		if (!Manage(_levelProgress, Key(allegiance, mission, param), set, ref value))
		{
			value.setNumber(0);
		}
		return true;
	}

	public bool ManageGameData(bool set, DATA_PARAM param, ref Value value)
	{
		return Manage(_menuData, param.ToString(), set, ref value);
	}

	/// <summary>
	/// A planet is unlocked when its first mission is.
	/// </summary>
	public bool IsPlanetUnlocked(PLANET planet, ALLEGIANCE allegiance)
	{
		if (planet < PLANET.CORUSCANT || planet >= PLANET.NUM_PLANETS)
		{
			return false;
		}
		return ManageLevelData(false, DATA_PARAM.DATA_START_LEVELS, ref _value, GameDefines.GetFirstMissionOnPlanet(planet), allegiance) && _value.getNumber() == 1f;
	}

	/// <summary>
	/// The percentage of the stars won on the planet's story missions, three a mission.
	/// </summary>
	public int WorkOutPlanetCompletion(PLANET planet, ALLEGIANCE allegiance)
	{
		int missions = 0;
		int stars = 0;
		for (MISSION mission = MISSION.CORUSCANT_1; mission <= MISSION.MAIM_MISSION_LAST; ++mission)
		{
			if (GameDefines.GetPlanetTypeFromMissionType(mission) != planet)
			{
				continue;
			}
			++missions;
			if (ManageLevelData(false, DATA_PARAM.LVL_STARS, ref _value, mission, allegiance))
			{
				stars += (int)_value.getNumber();
			}
		}
		return missions == 0 ? 0 : (stars * 100) / (missions * GameDefines._cStarsPerLevel);
	}

	/// <summary>
	/// The bonus missions the game data ties to the current mission become unlocked.
	/// </summary>
	public void UnlockBonusLevelsForCurrentMission()
	{
		Neuron bonus = MissionData(GlobalInGameData._pCurrentMission, "bonus");
		if (bonus == null)
		{
			return;
		}
		foreach (string name in bonus.Text.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			_value.setNumber(1);
			ManageLevelData(true, DATA_PARAM.DATA_START_LEVELS, ref _value, GameDefines.GetMissionTypeFromMissionEnumName(name));
			GlobalInGameData._pHasUnlockedBonusMissions = true;
		}
	}
	#endregion

	#region Game data
	public void LookUpCharacterTypeDataNeuron(CHARACTER type, out Neuron node)
	{
		node = null;
		if (_gameData != null && type >= 0 && type < CHARACTER.NUM_CHARACTERS)
		{
			node = _gameData.getNeuron("characters/" + GameDefines.GetCharacterNameFromType(type));
		}
	}

	public void LookUpWeaponTypeDataNeuron(WEAPON type, out Neuron node)
	{
		node = null;
		if (_gameData != null && type >= 0 && type < WEAPON.NUM_WEAPONS)
		{
			node = _gameData.getNeuron("weapons/" + GameDefines.GetWeaponNameFromType(type));
		}
	}

	private Neuron MissionData(MISSION mission, string item)
	{
		return _gameData != null ? _gameData.getNeuron("missions/" + mission + "/" + item) : null;
	}

	/// <summary>
	/// The music the game data names for a mission, or null.
	/// </summary>
	public string GetMissionMusic(MISSION mission)
	{
		Neuron music = MissionData(mission, "music");
		return music != null ? music.Text : null;
	}

	/// <summary>
	/// The rank table holds, per group and effect, one factor a rank from rank 1 up; a rank past
	/// the last factor takes the last one, and a missing entry gives 1.
	/// </summary>
	public float GetRankMultiplier(RANK_EFFECT effect, GROUP group, int rank)
	{
		Neuron factors = null;
		if (_gameData != null && group < GROUP.NUM_GROUPS && effect < RANK_EFFECT.NUM_RANK_EFFECTS)
		{
			factors = _gameData.getNeuron("ranks/" + GameDefines.GetGroupNameFromType(group) + "/" + GameDefines.GetRankEffrectNameFromType(effect));
		}
		if (factors == null)
		{
			return 1f;
		}
		string[] values = factors.Text.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		return float.Parse(values[Mathf.Clamp(rank, 1, values.Length) - 1], CultureInfo.InvariantCulture);
	}
	#endregion
}
