using DeepThought;
using GlobalDefines;
using UnityEngine;

/// <summary>
/// The game's shared state: the mission being played, the player's progress as the menus show it,
/// and the rank progress of bonus levels.
/// </summary>
public static class GlobalInGameData
{
	#region Game data
	private static GameDataFacade _gameDataFacade = null;
	private static MISSION _currentMission = MISSION.CORUSCANT_1;
	private static PLANET _currentPlanet = PLANET.CORUSCANT;
	private static bool _hasPlayedAMission = false;
	private static bool _hasUnlockedBonusMissions = false;
	private static Value _continueMission = new Value(null, "0");

	public static GameDataFacade _pGameDataFacade
	{
		get { return _gameDataFacade; }
		set { _gameDataFacade = value; }
	}

	public static MISSION _pCurrentMission
	{
		get { return _currentMission; }
		set { _currentMission = value; }
	}

	public static PLANET _pCurrentPlanet
	{
		get { return _currentPlanet; }
		set { _currentPlanet = value; }
	}

	public static bool _pHasPlayedAMission
	{
		get { return _hasPlayedAMission; }
		set { _hasPlayedAMission = value; }
	}

	public static bool _pHasUnlockedBonusMissions
	{
		get { return _hasUnlockedBonusMissions; }
		set { _hasUnlockedBonusMissions = value; }
	}

	/// <summary>
	/// The mission Continue starts: the saved last mission of the player's side.
	/// </summary>
	public static int _pContinueMission
	{
		get
		{
			if (_gameDataFacade != null && !_gameDataFacade.ManageGameData(false, ContinueParam(), ref _continueMission))
			{
				return (int)MISSION.CORUSCANT_1;
			}
			return (int)_continueMission.getNumber();
		}
		set
		{
			_continueMission.setNumber(value);
			if (_gameDataFacade != null)
			{
				_gameDataFacade.ManageGameData(true, ContinueParam(), ref _continueMission);
			}
		}
	}

	private static GameDataFacade.DATA_PARAM ContinueParam()
	{
		return ActorAllegiance._pPlayerAllegiance == ALLEGIANCE.JEDI ? GameDataFacade.DATA_PARAM.PLAYER_JEDI_LAST_LVL_ID : GameDataFacade.DATA_PARAM.PLAYER_SITH_LAST_LVL_ID;
	}
	#endregion

	#region Menus
	private static string _levelToLoad = string.Empty;
	private static bool _hudShown = false;
	private static bool _buildScreenActive = false;
	private static bool _useLegoId = false;
	private static string _movieUrl = "Movies/";
	private static bool _newRankThisMission = false;
	private static int _achiPopupIcon = 0;
	private static string _achiPopupTitle = string.Empty;
	private static string _achiPopupDesc = string.Empty;

	/// <summary>
	/// The planet the menus show, as an index: the current planet.
	/// </summary>
	public static int _pCurrentPlanetIndex
	{
		get { return (int)_currentPlanet; }
		set { _currentPlanet = (PLANET)value; }
	}

	public static string _pLevelToLoad
	{
		get { return _levelToLoad; }
		set { _levelToLoad = value; }
	}

	public static bool _pHudShown
	{
		get { return _hudShown; }
		set { _hudShown = value; }
	}

	public static bool _pBuildScreenActive
	{
		get { return _buildScreenActive; }
		set { _buildScreenActive = value; }
	}

	/// <summary>
	/// Whether the menus offer signing in to the player's account.
	/// </summary>
	public static bool _pUseLegoId
	{
		get { return _useLegoId; }
		set { _useLegoId = value; }
	}

	/// <summary>
	/// The folder the movies are streamed from.
	/// </summary>
	public static string _pMovieUrl
	{
		get { return _movieUrl; }
		set { _movieUrl = value; }
	}

	public static bool _pNewRankThisMission
	{
		get { return _newRankThisMission; }
		set { _newRankThisMission = value; }
	}

	/// <summary>
	/// The achievement the details screen shows: its icon (an ACHI_ICON), title and description.
	/// </summary>
	public static int _pAchiPopupIcon
	{
		get { return _achiPopupIcon; }
		set { _achiPopupIcon = value; }
	}

	public static string _pAchiPopupTitle
	{
		get { return _achiPopupTitle; }
		set { _achiPopupTitle = value; }
	}

	public static string _pAchiPopupDesc
	{
		get { return _achiPopupDesc; }
		set { _achiPopupDesc = value; }
	}
	#endregion

	#region Rank
	private static int _rankPlayerCurrent = 1;
	private static int _rankEnemiesKilled = 0;
	private static int _rankEnemiesToKill = 10;

	public static int _pRankPlayerCurrent
	{
		get { return _rankPlayerCurrent; }
		set { _rankPlayerCurrent = value; }
	}

	public static int _pRankEnemiesKilled
	{
		get { return _rankEnemiesKilled; }
		set { _rankEnemiesKilled = value; }
	}

	public static int _pRankEnemiesToKill
	{
		get { return _rankEnemiesToKill; }
		set { _rankEnemiesToKill = value; }
	}

	/// <summary>
	/// The rank monitor of the level being played; only bonus levels have one.
	/// </summary>
	public static RankMonitor _pRankMonitor
	{
		get
		{
			GameObject monitor = GameObject.Find(GameDefines._cNameRankMonitor);
			return monitor != null ? monitor.GetComponent<RankMonitor>() : null;
		}
	}

	public static bool _pIsMonitoringRank
	{
		get { return _pRankMonitor != null; }
	}
	#endregion

	/// <summary>
	/// Plays the menu music unless it is already playing.
	/// </summary>
	public static void restartMenuMusic()
	{
		SoundManager sound = SoundManager.Instance;
		if (sound == null)
		{
			return;
		}
		if (sound.CurrentMusicPlaying && sound.CurrentMusic == sound.menuMusic)
		{
			return;
		}
		sound.PlayMusic(sound.menuMusic);
	}

	#region Level
	private static bool _isInLevel = false;
	private static GameCamera _activeCamera = null;

	/// <summary>
	/// Set while a level is being played; spawners spawn only then.
	/// </summary>
	public static bool _pIsInLevel
	{
		get { return _isInLevel; }
		set { _isInLevel = value; }
	}

	/// <summary>
	/// The level's camera, which sets itself here when it wakes.
	/// </summary>
	public static GameCamera _pActiveCamera
	{
		get { return _activeCamera; }
		set { _activeCamera = value; }
	}
	#endregion

	#region Build points
	private static BuildPoint _currentBuildPoint = null;
	private static bool _inBuildPoint = false;
	private static float _levelStartTime = 0.0f;
	private static int _currency = 0;

	/// <summary>
	/// The build point whose build screen is open.
	/// </summary>
	public static BuildPoint _pCurrentBuildPoint
	{
		get { return _currentBuildPoint; }
		set { _currentBuildPoint = value; }
	}

	public static bool _pInBuildPoint
	{
		get { return _inBuildPoint; }
		set { _inBuildPoint = value; }
	}

	/// <summary>
	/// Time.time when the level started.
	/// </summary>
	public static float _pLevelStartTime
	{
		get { return _levelStartTime; }
		set { _levelStartTime = value; }
	}

	/// <summary>
	/// The currency the player holds in the level: pickups add to it, the build screen spends it.
	/// </summary>
	public static int _pCurrency
	{
		get { return _currency; }
		set { _currency = value; }
	}

	/// <summary>
	/// The player's rank for a unit group: the rank of the player's progress, 1 to _cRankMax.
	/// </summary>
	public static int GetRankForGroup(GROUP group)
	{
		return Mathf.Clamp(_rankPlayerCurrent, 1, GameDefines._cRankMax);
	}

	/// <summary>
	/// The factor the game data's rank table gives the effect on units of the group at the player's
	/// rank for that group; 1 where the table has no entry.
	/// </summary>
	public static float GetRankMultiplier(RANK_EFFECT effect, GROUP group)
	{
		if (_gameDataFacade == null)
		{
			return 1f;
		}
		return _gameDataFacade.GetRankMultiplier(effect, group, GetRankForGroup(group));
	}
	#endregion

	#region Level progress
	private static bool _canMove = false;
	private static bool _thisMissionStar1 = false;
	private static bool _thisMissionStar2 = false;
	private static bool _thisMissionStar3 = false;
	private static int _hostagesSavedThisMission = 0;
	private static bool _justUnlockedNewPlanet = false;
	private static bool _hasNewAchievments = false;
	private static bool _hasUnlockedAchievement = false;

	/// <summary>
	/// Whether the player's squad may be moved.
	/// </summary>
	public static bool _pCanMove
	{
		get { return _canMove; }
		set { _canMove = value; }
	}

	/// <summary>
	/// The stars earned in the mission being played.
	/// </summary>
	public static bool _pThisMissionStar1
	{
		get { return _thisMissionStar1; }
		set { _thisMissionStar1 = value; }
	}

	public static bool _pThisMissionStar2
	{
		get { return _thisMissionStar2; }
		set { _thisMissionStar2 = value; }
	}

	public static bool _pThisMissionStar3
	{
		get { return _thisMissionStar3; }
		set { _thisMissionStar3 = value; }
	}

	public static int _pHostagesSavedThisMission
	{
		get { return _hostagesSavedThisMission; }
		set { _hostagesSavedThisMission = value; }
	}

	/// <summary>
	/// Set when the mission just finished unlocked the next planet.
	/// </summary>
	public static bool _pJustUnlockedNewPlanet
	{
		get { return _justUnlockedNewPlanet; }
		set { _justUnlockedNewPlanet = value; }
	}

	/// <summary>
	/// Set when an achievement was earned during the mission.
	/// </summary>
	public static bool _pHasNewAchievments
	{
		get { return _hasNewAchievments; }
		set { _hasNewAchievments = value; }
	}

	/// <summary>
	/// Whether the last finished mission unlocked an achievement.
	/// </summary>
	public static bool _pHasUnlockedAchievement
	{
		get { return _hasUnlockedAchievement; }
		set { _hasUnlockedAchievement = value; }
	}
	#endregion
}
