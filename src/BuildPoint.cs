using System;
using System.Collections.Generic;
using UnityEngine;
using GlobalDefines;

/// <summary>
/// Point where the player orders troops, vehicles or ships for the squad from a per-allegiance
/// list.
/// </summary>
[RequireComponent(typeof(SpawnController))]
public class BuildPoint : MonoBehaviour 
{
	/// <summary>
	/// Building is refused once the squad holds this many members.
	/// </summary>
	private const int SQUAD_SIZE_MAX = 5;
	
	// bool indicating if build point has been shown on camera for the first time
	private bool _hasBeenShownOnScreen;
	
	private Vector3 _boundsCenter;
	
	// defined the characters on the build point options
	public GlobalDefines.CHARACTER[] JEDI_Characters;
	public GlobalDefines.CHARACTER[] SITH_Characters;
	
	// lists of each category type, used for build point
	private GlobalDefines.CHARACTER[] _possibleTroops;
	private GlobalDefines.CHARACTER[] _possibleVehicles;
	private GlobalDefines.CHARACTER[] _possibleShips;
	
	private SpawnController _spawnController;
	private GlobalDefines.GROUP[] _possibleGroups;
	
	public bool enemyOwned = false;							// if true, is enemy unit
	public ParticleSystem playerParticles;					// building friendly particles
	public ParticleSystem enemyParticles;					// building enemy particles
	
	public GameObject jediGraphics;
	public GameObject sithGraphics;

	public float costOverTime = 0;
	
	public bool pointEnabled = true;

	public bool _pEnemyOwned
	{
		get
		{
			return enemyOwned;
		}
		set
		{
			enemyOwned = value;
			// turn off particles/change color scheme if necessary
			if (playerParticles != null)
			{
				playerParticles.enableEmission = !enemyOwned;
			}
			if (enemyParticles != null)
			{
				enemyParticles.enableEmission = enemyOwned;
			}

			// if this is an enemy point and the player is a jedi
			// or
			// this is a player point and the player is sith,
			// use sith graphics

			bool useAltGraphics = false;

			// Graphics follow the opposing side: sith looks for an enemy point when the player is
			// jedi, and for a player point when the player is sith.
			if (enemyOwned && ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI)
			{
				useAltGraphics = true;
			}
			else if (!enemyOwned && ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.SITH)
			{
				useAltGraphics = true;
			}

			// Both graphics objects must be assigned, as they are used without a null check.
			jediGraphics.SetActive(!useAltGraphics);

			sithGraphics.SetActive(useAltGraphics);
		}
	}
	
	public bool _pHasBeenSeen
	{
		get
		{
			return _hasBeenShownOnScreen;
		}
	}
	
	public bool _pEnabled
	{
		get
		{
			return pointEnabled;
		}
		set
		{
			pointEnabled = value;	
		}
	}
	
	public GlobalDefines.GROUP[] _pPossibleGroups
	{
		get
		{
			return _possibleGroups;
		}
	}
	
	public GlobalDefines.CHARACTER[] _pPossibleTroops
	{
		get
		{
			return _possibleTroops;
		}
	}
	
	public GlobalDefines.CHARACTER[] _pPossibleVehicles
	{
		get
		{
			return _possibleVehicles;
		}
	}
	
	public GlobalDefines.CHARACTER[] _pPossibleShips
	{
		get
		{
			return _possibleShips;
		}
	}
	
	void Awake () 
	{		
		if (_spawnController == null)
		{
			FindSpawnController();	
		}
		
		// Turns off the unused emitter before the setter below applies the full state.
		if (enemyOwned && playerParticles != null)
		{
			playerParticles.enableEmission = false;
		}
		else if (enemyParticles != null)
		{
			enemyParticles.enableEmission = false;
		}
		
		// Self-assignment runs the setter so particles and graphics match the serialized
		// ownership.
		_pEnemyOwned	= _pEnemyOwned;
		
		// collate the related character types for this build point and allegiance
		
		if (ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI)
		{
			// Lookup lists stay null for any other allegiance, and GetLowestCost would then throw.
			InitialiseCharacterLookupData(JEDI_Characters);
		}
		
		else if (ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.SITH)
		{
			InitialiseCharacterLookupData(SITH_Characters);
		}
		
		SoundManager.Instance.PlayLooping3DSound("ob_buildpoint_loop", transform);
	}
	
	private static List<BuildPoint>			_buildPoints = new List<BuildPoint>();
	
	void Start()
	{
		_hasBeenShownOnScreen = false;
		_boundsCenter = transform.position;
		if (GlobalInGameData._pActiveCamera != null)
		{
			// Starts as seen if already in view, so no checkpoint notice is sent for it.
			_hasBeenShownOnScreen = GlobalInGameData._pActiveCamera.IsInViewport(ref _boundsCenter);
		}
		// OnEnable runs before Start, so the list usually has this point already.
		if (!_buildPoints.Contains(this))
		{
			_buildPoints.Add(this);
		}
	}
	
	void Update()
	{
		// Refreshed every frame because IsInViewport reads the centre by ref.
		_boundsCenter = transform.position;
		if (_hasBeenShownOnScreen == false)
		{
			// inform new player of this
			if (GlobalInGameData._pActiveCamera != null)
			{
				_hasBeenShownOnScreen = GlobalInGameData._pActiveCamera.IsInViewport(ref _boundsCenter);
			}
			
			if (_hasBeenShownOnScreen)
			{
				// Reported once, on the first frame the point enters view.
				CheckpointMonitor._pInstance.AddCheckpointBuildPoint(this);
			}	
		}
	}
	
	void OnEnable()
	{
		if (!_buildPoints.Contains(this))
		{
			_buildPoints.Add(this);
		}
	}
	
	void OnDisable()
	{
		if (_buildPoints.Contains(this))
		{
			_buildPoints.Remove(this);
		}
		_hasBeenShownOnScreen = false;
		// Visibility resets so a re-enabled point is reported again.
		CheckpointMonitor._pInstance.RemoveCheckpointBuildPoint(this);
	}
	
	// from provided list, collate type info based on character types
	private void InitialiseCharacterLookupData(GlobalDefines.CHARACTER[] allCharacters)
	{
		List<GlobalDefines.GROUP> uniqueGroupsList = new List<GlobalDefines.GROUP>();
		
		// when the player enters the level, generate lists of trooper character types, transport types and ship types
		List<GlobalDefines.CHARACTER> troopers = new List<GlobalDefines.CHARACTER>();
		List<GlobalDefines.CHARACTER> vehicles = new List<GlobalDefines.CHARACTER>();
		List<GlobalDefines.CHARACTER> ships = new List<GlobalDefines.CHARACTER>();

		for ( int i = 0; i < allCharacters.Length; i++ )
		{
			GlobalDefines.GROUP t = GlobalDefines.GameDefines.GetGroupTypeFromCharacterType(allCharacters[i]);
			// Groups keep the order in which they are first met in the character list.
			if (!uniqueGroupsList.Contains(t))
			{
				uniqueGroupsList.Add(t);
			}
			// Characters in any other group go only into the group list, not into a category
			// array.
			switch (t)
			{
			case GlobalDefines.GROUP.TROOP:
				troopers.Add(allCharacters[i]);
				break;
			case GlobalDefines.GROUP.GROUND_VEHICLE:
				vehicles.Add(allCharacters[i]);
				break;
			case GlobalDefines.GROUP.AIR_SHIP:
				ships.Add(allCharacters[i]);
				break;
			}
		}
		
		_possibleTroops = troopers.ToArray();
		_possibleShips = ships.ToArray();
		_possibleVehicles = vehicles.ToArray();
		_possibleGroups = uniqueGroupsList.ToArray();
	}
	
	public GlobalDefines.CHARACTER[] GetCharactersOfType(GlobalDefines.GROUP type)
	{
		switch (type)
		{
			case GlobalDefines.GROUP.TROOP:
				return _possibleTroops;
			case GlobalDefines.GROUP.AIR_SHIP:
				return _possibleShips;	
			case GlobalDefines.GROUP.GROUND_VEHICLE:
				return _possibleVehicles;	
		}
		// Null for any group outside the three categories.
		return null;
	}
	
	public void OnBuildPointClicked()
	{
	
		if (enemyOwned)
		{
			return;
		}
		if (!pointEnabled)
		{
			return;
		}
		
		var cameraFade = GlobalInGameData._pActiveCamera.GetComponent<CameraFade>();
		// Clicks during a camera fade are ignored.
		if(cameraFade && cameraFade.IsFading())
		{
			return;
		}

		// Ensure spwan controller is set up first
		if (_spawnController == null)
		{
			FindSpawnController();		
			if (_spawnController == null)
			{
				Debug.LogError("BuildPoint::OnBuildPointClicked - Build point clicked but no spawn controller found, not registering action. ");
				return;
			}
		}
		
		// Later build screen actions use this global reference to know which point ordered the
		// unit.
		GlobalInGameData._pCurrentBuildPoint = this;
		GlobalInGameData._pInBuildPoint = true;	

		if (Facades<FlowFacade>.Instance != null)
		{
			// For screens that are still behind a splash.
			if (Facades<FlowFacade>.Instance.CurrentLocation != "UnitBuildScreen")
				Facades<FlowFacade>.Instance.FollowLink("UnitBuildScreen");
		}
	}
	
	public void BuildUnit(GlobalDefines.CHARACTER type)
	{
		// Checked here as well as in CanBuild, since callers may skip CanBuild.
		if (SquadPlayer._pInstance._pNumMembers >= SQUAD_SIZE_MAX) 
		{
			OnBuildFailed();
			return;	
		}
		
		_spawnController.SpawnSpecificUnit(type, true);
		
		gameObject.SendMessage("TriggerBuild", SendMessageOptions.DontRequireReceiver);
	}
	
	public bool CanBuild()
	{
		return (SquadPlayer._pInstance._pNumMembers < SQUAD_SIZE_MAX);
	}
	
	public void OnBuildFailed()
	{
		Debug.Log("Max units hit, cannot build");	
	}
	
	public int GetLowestCost()
	{
		// Stays 999999 when every list is empty.
		int minCost = 999999;
		foreach(GlobalDefines.CHARACTER character in _possibleTroops)
		{
			CharacterData characterData = GlobalDefines.GameDefines._cCharacterData[(int)character];
			int characterCost = characterData.purchaseValue;
			if(characterCost < minCost)
				minCost = characterCost;
		}
		foreach(GlobalDefines.CHARACTER character in _possibleShips)
		{
			CharacterData characterData = GlobalDefines.GameDefines._cCharacterData[(int)character];
			int characterCost = characterData.purchaseValue;
			if(characterCost < minCost)
				minCost = characterCost;
		}
		foreach(GlobalDefines.CHARACTER character in _possibleVehicles)
		{
			CharacterData characterData = GlobalDefines.GameDefines._cCharacterData[(int)character];
			int characterCost = characterData.purchaseValue;
			if(characterCost < minCost)
				minCost = characterCost;
		}
		return minCost;
	}
	
	/// <summary>
	/// A base price as the build screen charges it now: times the whole-number inflation since the
	/// level began, never below the base price.
	/// </summary>
	public int GetInflatedCost(int cost)
	{
		float costInflation = (costOverTime * (Time.time - GlobalInGameData._pLevelStartTime)) / 60.0f;
		return Mathf.Max(cost, cost * Mathf.RoundToInt(costInflation));
	}
	
	private void FindSpawnController()
	{
		// set up spawn controller for use with our point
		if (GlobalInGameData._pActiveCamera != null)
		{
			// Only set when a camera exists; otherwise it stays null and a click retries.
			_spawnController = GetComponent<SpawnController>();
			
			_spawnController.SetUpForUseWithBuildPoint(transform.position);
		}
	}
	
	private static void CollatePreLevelLaunchCharacterList(ref List<GlobalDefines.CHARACTER> _list)
	{
		if (_list == null)
		{
			return;
		}
		
	}
}
