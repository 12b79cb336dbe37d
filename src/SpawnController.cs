/*
 * Spawns actors over time at a set of spawn points. `BeginSpawning` checks the settings, sums the
 * character weights and makes sure at least one spawn point exists. `Update` then waits for a
 * random interval, can wait for other spawners to finish, and trims each batch by the remaining
 * total and the in-play cap before calling `SpawnUnit`. `SpawnUnit` picks a character by weight
 * and a point by round robin or by nearness to the player. `NotifyOfDeath` gives the freed slots
 * back. For every count, -1 means unlimited.
 */
using UnityEngine;

public class SpawnController : MonoBehaviour
{	
	public GlobalDefines.ALLEGIANCE playerSideForThisSpawner = GlobalDefines.ALLEGIANCE.NEUTRAL;
	public int maxUnitsToSpawn = -1;			// -1 for infinite
	public int maxUnitsInPlay = -1;				// -1 for	infinite
	public int numUnitsPerSpawn = 1;			// minimum of 1
	public float minSpawnTime;	
	public float maxSpawnTime;
	public bool automaticSpawning = true;
	public bool followTransform = false;
	public bool onScreenSpawning = true;
	public bool useNearestAvailablePointToPlayer = false;
	
	public SpawnControllerCharacterData[] characterList;
	public SpawnControllerSpawnPointData[] spawnpointData;
	/// <summary>
	/// Round-robin cursor. It persists between calls, so each search resumes after the last point
	/// used.
	/// </summary>
	private int _currentSpawnPoint = 0;
	
	/// <summary>
	/// Transform position that the spawn points were last aligned to; it is used to work out how
	/// far they must shift.
	/// </summary>
	[SerializeField]
	private Vector3 _controllerPosition = Vector3.zero;

	/// <summary>
	/// Absolute `Time.time` at which the next batch is due.
	/// </summary>
	private float _nextSpawnTime;
	private bool _doUpdates;
	/// <summary>
	/// Copied from `maxUnitsToSpawn` by `BeginSpawning`. A value of -1 stays -1 because decrements
	/// are guarded by `&gt;= 0`.
	/// </summary>
	private int _numUnitsLeftToSpawn;
	private int _numUnitsCurrentlySpawned;
	private float _weightSum = 0f;
	private bool _hasInitialised = false;
	/// <summary>
	/// Set when a full search finds every point at its `maxSpawn`. `Update` then skips spawning
	/// until `NotifyOfDeath` clears it.
	/// </summary>
	private bool _allPointsAreMaxed;
	/// <summary>
	/// In build-point mode `GetNextSpawnPoint` always returns point 0.
	/// </summary>
	private bool _buildPointSpawnController;
	
	[System.Serializable]
	public class SpawnControllerCharacterData
	{
		public GlobalDefines.CHARACTER type;
		public bool neutralAllegiance;
		public bool forceOppositeAllegiance;
		public float weight = 1f;	// Should not be less than 1
		public BrainsAndBehaviours.BEHAVIOUR behaviourMove = BrainsAndBehaviours.BEHAVIOUR.USE_DEFAULT;
		public BrainsAndBehaviours.BEHAVIOUR behaviourAttack = BrainsAndBehaviours.BEHAVIOUR.USE_DEFAULT;
		public BrainsAndBehaviours.BEHAVIOUR behaviourMisc = BrainsAndBehaviours.BEHAVIOUR.USE_DEFAULT;

		public bool BehavioursSet()
		{
			return (behaviourMove != BrainsAndBehaviours.BEHAVIOUR.USE_DEFAULT || 
					behaviourAttack != BrainsAndBehaviours.BEHAVIOUR.USE_DEFAULT ||
					behaviourMisc != BrainsAndBehaviours.BEHAVIOUR.USE_DEFAULT);
		}
	}
	
	[System.Serializable]
	public class SpawnControllerSpawnPointData
	{
		public Vector3 spawnPosition;
		public Quaternion spawnRotation;
		/// <summary>
		/// -1 means this point has no usage cap.
		/// </summary>
		public int maxSpawn = -1;
		public PathNodeGroup initialVcsGroup;
		private int _currentUsage;

		public int _pCurrentUsage { get{ return _currentUsage; } set{ _currentUsage = value; } }
		
		public bool isMaxed()
		{
			// With `maxSpawn` 3 and usage 3, the point is maxed; with `maxSpawn` -1 it never is.
			return (_currentUsage >= maxSpawn && maxSpawn != -1);
		}
	}
	
	/// <summary>
	/// Lets the code detect `followTransform` switching on, so the baseline is reset instead of
	/// jumping the points by the whole distance moved.
	/// </summary>
	private bool _lastFrameWasTrackingTransform = false;

	/// <summary>
	/// Time left until the next spawn, captured by `Pause`; zero doubles as "not paused".
	/// </summary>
	private float _pauseTime;

	public SpawnController[] otherSpawners;
	public bool canOnlySpawnIfOthersDone;
	/// <summary>
	/// When present on the same GameObject, its damage reduction is copied onto each actor created
	/// by `SpawnUnit`.
	/// </summary>
	private BuffSpawn _buffSpawn;
		
	private void Awake()
	{
		_buffSpawn = gameObject.GetComponent<BuffSpawn>();
		// With `followTransform` on, this first call only records the transform position as the
		// baseline.
		EvaluatePositionsAgainstTransform();
	}

	private void Start()
	{
		if (automaticSpawning)
			BeginSpawning();
	}
	
	public void BeginSpawning()
	{
		// Already running: return so the counters are not reset.
		if (_doUpdates)
			return;
		
		// Check it's for our player
		if (playerSideForThisSpawner != GlobalDefines.ALLEGIANCE.NEUTRAL && playerSideForThisSpawner != ActorAllegiance._pPlayerAllegiance)
			return;
		
		// Rejects an unlimited total combined with an unlimited in-play count and a zero interval.
		// A finite in-play cap alone is enough to allow a zero interval.
		if (maxUnitsToSpawn == -1 && maxUnitsInPlay == -1 && minSpawnTime == 0f && maxSpawnTime == 0f)
		{
			Debug.LogWarning("Max units to spawn is infinite and the time between each spawn is immediate, not spawning anything.");
			return;
		}
		
		if (characterList == null)
		{
			Debug.LogWarning("No Characters specified for spawning.");
			return;
		}
		
		if (characterList.Length == 0)
		{
			Debug.LogWarning("No Characters specified for spawning.");
			return;
		}
	
		if (numUnitsPerSpawn <= 0)
		{
			Debug.LogWarning("You must spawn at least 1 unit per round.");
			return;
		}
		
		if (minSpawnTime > maxSpawnTime)
		{
			Debug.LogWarning("Min spawn time is greater than Max spawn time. Min time will be considered the same as Max time");
			minSpawnTime = maxSpawnTime;
		}
			
		// Calculate weight sum
		_weightSum = 0f;
		for (int i=0; i<characterList.Length; ++i)
		{
			_weightSum += characterList[i].weight;
		}
		
		// Spawnpoint Data	
		if (spawnpointData == null || spawnpointData.Length == 0)
		{
			spawnpointData = new SpawnControllerSpawnPointData[1];
			spawnpointData[0] = new SpawnControllerSpawnPointData();
			spawnpointData[0].spawnPosition = transform.position;
			spawnpointData[0].spawnRotation = transform.rotation;
		}
		
		_doUpdates = true;
		_hasInitialised = true;
		// `_nextSpawnTime` is not touched here, so on a first start it is still 0 and the first
		// eligible `Update` spawns at once.
		_numUnitsLeftToSpawn = maxUnitsToSpawn;
	}
		
	public void StopSpawning()
	{
		// Only halts `Update`. Live units and counts stay, and a later `BeginSpawning` resets the
		// remaining total.
		_doUpdates = false;
	}
	
	public bool IsActive()
	{
		return _doUpdates;
	}
	
	public bool HasInitialised()
	{
		return _hasInitialised;
	}
	
	public void NotifyOfDeath(int sourceSpawnPoint)
	{
		// Frees the slot in the in-play count and in that point's usage. Clearing the flag makes
		// `Update` search for points again.
		--_numUnitsCurrentlySpawned;
		--spawnpointData[sourceSpawnPoint]._pCurrentUsage;
		_allPointsAreMaxed = false;
		
		if (_numUnitsCurrentlySpawned == 0)
		{
			// `TriggerOnEmpty` goes to the components on this GameObject; no error is raised if
			// none handles it.
			gameObject.SendMessage("TriggerOnEmpty", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public Vector3 GetSpawnPointPosition(int spawnPoint)
	{
		// A high index gives `Vector3.zero` instead of throwing.
		if (spawnPoint >= spawnpointData.Length)
			return Vector3.zero;
		
		return spawnpointData[spawnPoint].spawnPosition;
	}
	
	public int GetNumUnitsLeftToSpawn()
	{
		return _numUnitsLeftToSpawn;
	}
	
	public int GetNumUnitsSpawned()
	{
		return _numUnitsCurrentlySpawned;
	}
				
	void EvaluatePositionsAgainstTransform()
	{
		if (spawnpointData == null)
			return;
		
		if (!_lastFrameWasTrackingTransform && followTransform)
		{
			_controllerPosition = transform.position;
		}
		
		_lastFrameWasTrackingTransform = followTransform;
		
		// Example: the transform moves from (0,0,0) to (2,0,1), so every spawn point shifts by
		// (2,0,1).
		if (followTransform && _controllerPosition != transform.position)
		{
			Vector3 dif = transform.position - _controllerPosition;
			for (int i=0; i<spawnpointData.Length; ++i)
			{
				spawnpointData[i].spawnPosition += dif;
			}
			_controllerPosition = transform.position;
		}
	}
	
	public void Pause()
	{
		// Ignored while already paused. Example: next spawn due at 12 s and pause at 10 s gives a
		// stored 2 s.
		if (_pauseTime != 0f)
			return;
		
		_pauseTime = _nextSpawnTime - Time.time;
	}
	
	public void Resume(bool restart)
	{
		if(_pauseTime == 0f)
			return;
		
		// Continuing the example, resuming at 30 s sets the next spawn to 32 s. Passing `restart`
		// replaces that with a fresh random interval.
		_nextSpawnTime = Time.time + _pauseTime;
		_pauseTime = 0f;
		
		if(restart)
			RestartTimer();
	}
	
	public void RestartTimer()
	{
		// The float `Random.Range` includes both ends, so equal min and max give a fixed interval.
		_nextSpawnTime = Time.time + Random.Range(minSpawnTime, maxSpawnTime);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!GlobalInGameData._pIsInLevel)
			return;

		if (!_doUpdates)
			return;
		
		if (_pauseTime != 0)
			return;
		
		// Skipped while paused or stopped. `_controllerPosition` keeps the old baseline, so the
		// points catch up with any movement on the next evaluation.
		EvaluatePositionsAgainstTransform();
		
		if(_allPointsAreMaxed)
			return;
		
		if (Time.time >= _nextSpawnTime)
		{
			// Reset timer
			_nextSpawnTime = Time.time + Random.Range(minSpawnTime, maxSpawnTime);
			
			if (canOnlySpawnIfOthersDone && otherSpawners != null)
			{
				// Check other spawners to see if they are done
				for (int i=0; i<otherSpawners.Length; ++i)
				{
					if(otherSpawners[i] != null)
					{
						// Another spawner counts as done only once it has initialised, has nothing
						// left to spawn (an endless one, -1, never is) and has no live units. Null
						// entries are skipped.
						if(otherSpawners[i].GetNumUnitsLeftToSpawn() != 0 || 
						   otherSpawners[i].GetNumUnitsSpawned() != 0 || 
						   !otherSpawners[i].HasInitialised())
						{
							return;
						}
					}
				}
			}
			
			// Do Spawning
			int unitsToSpawn = numUnitsPerSpawn;
			// Example: 3 per spawn with 2 left gives 2; then a cap of 4 with 3 alive gives 1. A
			// zero or negative result spawns nothing.
			if (_numUnitsLeftToSpawn != -1 && unitsToSpawn > _numUnitsLeftToSpawn)
			{
				unitsToSpawn = _numUnitsLeftToSpawn;
			}
			
			if (maxUnitsInPlay != -1 && _numUnitsCurrentlySpawned + unitsToSpawn > maxUnitsInPlay)
			{
				unitsToSpawn = maxUnitsInPlay - _numUnitsCurrentlySpawned;
			}
			
			for(int i=0; i<unitsToSpawn; ++i)
			{
				SpawnUnit();
			}
			
			// A total of -1 never reaches 0, so an unlimited spawner keeps running until
			// `StopSpawning`.
			if (_numUnitsLeftToSpawn == 0)
			{
				_doUpdates = false;
			}
		}
	}
	
	private int GetRandomWeightedIndex()
	{	
		// Example: weights [1,3] give a sum of 4; a draw of 2.5 passes 1 and stops at 4, so index
		// 1 is chosen. Index 0 is the fallback.
		float ran = Random.Range(0f, _weightSum);
		
		int maxIter = characterList.Length;
		
		float tempSum = 0f;
		for (int i=0; i<maxIter; ++i)
		{
			tempSum += characterList[i].weight;
			if (tempSum >= ran)
				return i;
		}

		return 0;
	}
	
	private SpawnControllerSpawnPointData GetNextSpawnPoint(out int spawnpointID)
	{
		// Build-point mode returns point 0 without counting its usage.
		if (_buildPointSpawnController)
		{
			spawnpointID = 0;
			return spawnpointData[0];
		}
		
		int startPos = _currentSpawnPoint;
		bool atLeastOneAllowedSpawn = false;
		int nearestID = -1;
		float closestMagSq = 1e+18f;
		
		// Normally the walk ends after one lap, when the cursor returns to `startPos`; 1024 caps
		// the number of iterations.
		float maxIterations = 1024f;
		while (maxIterations > 0f)
		{
			maxIterations--;
			
			SpawnControllerSpawnPointData temp = spawnpointData[_currentSpawnPoint];
			
			if (!temp.isMaxed())
			{
				atLeastOneAllowedSpawn = true;
				bool isOutOfView = true;
				// The viewport check applies only when `onScreenSpawning` is off and a camera
				// exists; otherwise every point that is not maxed qualifies.
				if (!onScreenSpawning && GlobalInGameData._pActiveCamera != null)
				{
					isOutOfView = !GlobalInGameData._pActiveCamera.IsInViewport(ref temp.spawnPosition);
				}
				
				if (isOutOfView)
				{
					// Round robin takes the first qualifying point and moves the cursor past it.
					// Example: with 3 points and the cursor at 2, point 2 is used and the cursor
					// wraps to 0.
					if (!useNearestAvailablePointToPlayer)
					{
						spawnpointData[_currentSpawnPoint]._pCurrentUsage++;
						spawnpointID = _currentSpawnPoint;
						
						++_currentSpawnPoint;
						if (_currentSpawnPoint >= spawnpointData.Length)
							_currentSpawnPoint = 0;
						
						return spawnpointData[spawnpointID];
					}
					else
					{
						// Squared distance keeps the same order as real distance without a square
						// root; the nearest point is chosen only after the full lap.
						float nextMagSq = (temp.spawnPosition - SquadPlayer._pInstance._pPosition).sqrMagnitude;
						if (nextMagSq < closestMagSq)
						{
							closestMagSq = nextMagSq;
							nearestID = _currentSpawnPoint;
						}
					}
				}
			}
			
			++_currentSpawnPoint;
			if (_currentSpawnPoint >= spawnpointData.Length)
				_currentSpawnPoint = 0;
			
			if (_currentSpawnPoint == startPos)
			{
				// After a full lap the cursor is back at its start, so choosing the nearest point
				// does not advance it.
				if (useNearestAvailablePointToPlayer && nearestID != -1)
				{
					spawnpointData[nearestID]._pCurrentUsage++;
					spawnpointID = nearestID;
					return spawnpointData[nearestID];
				}
				
				// If some points are free but all on screen, null is returned without setting the
				// flag, so they are tried again on the next spawn.
				if (!atLeastOneAllowedSpawn)
					_allPointsAreMaxed = true;
				
				spawnpointID = -1;
				return null;
			}
		}
		
		Debug.LogError("SpawnController -- Infinite Loop detected -- Investigate this!");
		// Pauses the editor so the state can be inspected.
		Debug.Break();
		spawnpointID = -1;
		return null;
	}
	
	private Actor _dummyActor;
	private void SpawnUnit()
	{
		// Work out which one to spawn
		int charID = 0;
		if (characterList.Length > 1)
			charID = GetRandomWeightedIndex();
		
		// Get next spawn point
		int spawnpoint = 0;
		SpawnControllerSpawnPointData spawnData = GetNextSpawnPoint(out spawnpoint);
		// No usable point: nothing is created and the counters stay unchanged.
		if (spawnData == null)
		{
			return;
		}
		
		Vector3 nextSpawnPos = spawnData.spawnPosition;
		Quaternion nextSpawnRot = spawnData.spawnRotation;
	        
		// The controller and point index are passed to `CreateActor` along with the character
		// settings.
		_dummyActor = Actor.CreateActor(characterList[charID].type, nextSpawnPos, 
		                                nextSpawnRot, this, spawnpoint, 
		                                characterList[charID].neutralAllegiance,
		                                characterList[charID].forceOppositeAllegiance);
				
		// apply possible side effects
		if (_dummyActor != null && _dummyActor._pBrain != null)
		{
			// Only when at least one override is set; then all three are pushed, including any
			// left at `USE_DEFAULT`.
			if (characterList[charID].BehavioursSet())
			{
				_dummyActor._pBrain.PushBehaviour(characterList[charID].behaviourMove, BrainsAndBehaviours.BTYPE.MOVE, false);
				_dummyActor._pBrain.PushBehaviour(characterList[charID].behaviourAttack, BrainsAndBehaviours.BTYPE.ATTACK, false);
				_dummyActor._pBrain.PushBehaviour(characterList[charID].behaviourMisc, BrainsAndBehaviours.BTYPE.MISC, false);
			}
			
			// Does this spawn point mave an initial VCS to use?
			if (spawnData.initialVcsGroup != null)
			{
				_dummyActor._pBrain.VogonConstructorScriptEnter(ref spawnData.initialVcsGroup);
			}
			
			// If a building triggered this spawn, set the enemy's damage reduction to the building's value
			if (_buffSpawn != null)
				_dummyActor._pDamageReduction = _buffSpawn.damageReduction;
		}		

		if (_numUnitsLeftToSpawn >= 0)
		{
			--_numUnitsLeftToSpawn;
		}
		
		++_numUnitsCurrentlySpawned;
	}
	
	/// <summary>
	/// Clearing `automaticSpawning` only has an effect if this runs before `Start`. In this mode
	/// only point 0 is used, even if the array holds more.
	/// </summary>
	public void SetUpForUseWithBuildPoint(Vector3 buildPointPos)
	{
		automaticSpawning = false;
		_buildPointSpawnController = true;
		
		if (spawnpointData == null)
		{
			spawnpointData = new SpawnControllerSpawnPointData[1];
		}
		
		spawnpointData[0] = new SpawnControllerSpawnPointData();
		
		if (GlobalInGameData._pActiveCamera != null)
		{
			buildPointPos += GlobalInGameData._pActiveCamera._pFlatDirRight * GlobalDefines.GameDefines._cBuildPointOffset_SpawnPoint.x;
			buildPointPos += GlobalInGameData._pActiveCamera._pFlatDirForward * GlobalDefines.GameDefines._cBuildPointOffset_SpawnPoint.z;
			
			// The point faces back toward the camera along the negated flat forward direction.
			spawnpointData[0].spawnRotation.SetLookRotation(GlobalInGameData._pActiveCamera._pFlatDirForward * -1f);
		}
		
		spawnpointData[0].spawnPosition = buildPointPos;
	}
	
	/// <summary>
	/// Spawns a given type straight away, ignoring the timer, weights and in-play cap, with no
	/// allegiance overrides. It still uses the point search and updates the counts like
	/// `SpawnUnit`.
	/// </summary>
	public void SpawnSpecificUnit(GlobalDefines.CHARACTER type, bool usePFX = false)
	{
		int spawnpoint;
		SpawnControllerSpawnPointData spawnData = GetNextSpawnPoint(out spawnpoint);
		if (spawnData == null)
		{
			return;
		}
		
		Vector3 nextSpawnPos = spawnData.spawnPosition;
		Quaternion nextSpawnRot = spawnData.spawnRotation;
		
		Actor.CreateActor(type, nextSpawnPos, nextSpawnRot, this, spawnpoint, false, false);
		
		// Give the player the following lovely present
		if (usePFX)
		{
			// Different PFX for each allegiance
			if (ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI)
				PrefabPool.Instance.GetObject("jediSpawnFX", nextSpawnPos, Quaternion.Euler(new Vector3(-90f, 0f, 0f)));
			else
				PrefabPool.Instance.GetObject("sithSpawnFX", nextSpawnPos, Quaternion.Euler(new Vector3(-90f, 0f, 0f)));
		}
		
		if (_numUnitsLeftToSpawn >= 0)
		{
			--_numUnitsLeftToSpawn;
		}
		
		++_numUnitsCurrentlySpawned;
	}
}
