using System;
using UnityEngine;

/// <summary>
/// Drifts toward the nearest squad member once within range, then frees itself to the pool and adds
/// currency; duds and expired pickups flash instead.
/// </summary>
public class Pickup : MonoBehaviour
{
	// sound files associated with this pickup
	private string _stud1Sound = "ob_stud_collect_01";
	private string _stud2Sound = "ob_stud_collect_04";
	private string _stud3Sound = "ob_stud_collect_05";

	/// <summary>
	/// Compared against squared distance, so 50 covers about 7.07 units.
	/// </summary>
	public float pickupRangeSqr = 50.0f;  // range at which pickup will be gravitated towards characters
	public float gravitationTime = 1.0f;  // time over which the pickup will be gravitated towards the player character
	
	private const float _despawnDuration = 8.0f;
	
	/// <summary>
	/// Duds start flashing at this interval and halve each toggle down to MIN_FLASH_TIME, e.g.
	/// 0.0625 then 0.05.
	/// </summary>
	private const float DUD_FLASH_START_TIME = 0.0625f;
	private const float MIN_FLASH_TIME = 0.05f;
	private const float MAX_FLASH_TIME = 1.0f;
	
	private bool _isDud;	// whether pickup is good or not
	private float _dudTimer;
	private float _dudTimerDelay = 0.5f;
	
	private bool _isGravitatingToTarget;	// whether this is currently in movement towards player
	private Transform _targetTransform;		// persistent reference to transform pickup is moving towards
	
	private float _gravitationStartTime;	// timestamp
	private Vector3 _gravitationStartPos;	// where pickup was moving from
	
	private Vector3 _dummyVector;
	private Actor _dummyActor;
	
	private PrefabBounce _prefabBounce;
	
	private float _despawnTime;
	
	void Awake()
	{
		_prefabBounce = GetComponent<PrefabBounce>();
	}
	
	public void CheckIfPickupInRange()
	{
		
		// Once a target is locked the pickup stops re-picking the nearest member.
		if (_isGravitatingToTarget)
		{
			return;
		}
		// Get the nearest valid squad member to this pickup
		_dummyVector = transform.position;
		// The current position is passed by ref through a reused field, so no Vector3 is built per
		// frame.
		int nearest = SquadPlayer._pInstance.GetNearestSquadMember(ref _dummyVector, GlobalDefines.GameDefines._cInvalidId);
		
		// Valid actor? Get them
		if (Actor.FindActor(nearest, ref _dummyActor))
		{
			//Check for pickup
			float sqrDistToActor = (_dummyActor.transform.position - transform.position).sqrMagnitude;
			if(sqrDistToActor < pickupRangeSqr) 
			{
				OnEnterRange(_dummyActor.transform);
			}
		}
	}
	
	private void OnEnable()
	{
		_despawnTime = Time.time + _despawnDuration; 
	}
	
	void Update()
	{
		// Expired pickups flash like duds but can still be collected; duds return before any range
		// check.
		if (_pIsDud || Time.time > _despawnTime)
		{
			if (Time.time > _dudTimer)
			{
				if (renderer) 
				{
					renderer.enabled = !renderer.enabled;								
				}
				
				// Halving then clamping gives 0.5, 0.25, 0.125, 0.0625, 0.05 and then stays at
				// 0.05.
				_dudTimerDelay *= 0.5f;
				_dudTimerDelay = Mathf.Clamp(_dudTimerDelay, MIN_FLASH_TIME, MAX_FLASH_TIME);
				_dudTimer = Time.time + _dudTimerDelay;
			}
			
			if (_pIsDud)
			{
				return;
			}
		}
		
		CheckIfPickupInRange();
		
		if(_isGravitatingToTarget) 
		{
			// Reaches 1 after gravitationTime seconds; gravitationTime of zero would divide by
			// zero.
			float percentDone = (Time.time - _gravitationStartTime) / gravitationTime;
			
			// _dummyActor is whoever was found nearest this frame, which may differ from the actor
			// whose transform is the target.
			if (_targetTransform != null && _dummyActor._pIsAlive)
			{
				// Lerp between the start and target position as normal
				Vector3 realTargetPos = Vector3.Lerp(_gravitationStartPos, _targetTransform.position, percentDone);
				
				// Factor in the bounce animation, priortising movement towards the squad
				if (_prefabBounce)
				{
					// Early on the bounce position dominates, and by percentDone 1 only the
					// squad-bound path counts.
					realTargetPos = Vector3.Lerp(_prefabBounce.GetAnimPosition(), realTargetPos, percentDone);
				}

				// Final position for the renter
				transform.position = realTargetPos;
			}
			else 
			{
				_isGravitatingToTarget = false;
				// A lost or dead target still counts as collected straight away.
				percentDone = 1.0f;
			}
			if (percentDone >= 1.0f) 
			{
				_isGravitatingToTarget = false;
				OnPickedUp();
			}
		}
	}
	
	private void OnPickedUp()
	{
		// Free this pickup object (if we are a pool)
		if (PrefabPool.Instance != null)
		{
			// The object is freed first, yet the rest of this method still runs in the same call.
			PrefabPool.Instance.FreeObject(gameObject);
		}
		
		GlobalInGameData._pCurrency++;
		// The double-currency cheat adds a second unit, except while rank is being monitored.
		if (CheatMonitor._pInstance.HasCheatBeenActivated(CheatMonitor.CHEAT.DOUBLE_STUDS) && !GlobalInGameData._pIsMonitoringRank) 
		{
			GlobalInGameData._pCurrency++;
		}
		

		// Play pickup sound, either stud1, 2 or 3 
		string studSoundToPlay = _stud1Sound;
		// Random.Range with ints excludes the upper bound, so this picks 1, 2 or 3.
		switch (UnityEngine.Random.Range(1,4))
		{
		case 1:
			studSoundToPlay = _stud1Sound;
			break;
		case 2:
			studSoundToPlay = _stud2Sound;
			break;
		case 3:
			studSoundToPlay = _stud3Sound;
			break;
		}
		SoundManager.Instance.PlayOneShot3DSound(studSoundToPlay, transform.position);	
	}

	
	public void OnEnterRange(Transform characterTransform)
	{
		if (_prefabBounce!=null)
		{
			// Bounce updates stop so the bounce and drift do not fight over position.
			_prefabBounce.SetPerformUpdates(false);
		}
		_isGravitatingToTarget = true;
		_targetTransform = characterTransform;
		_gravitationStartTime = Time.time;
		_gravitationStartPos = transform.position;
	}
	
	public bool _pIsDud
	{
		get { return _isDud; }
		set 
		{ 
			_isDud = value; 
			if (_isDud)
			{
				// Resets the flash cadence each time a dud is set, so pooled reuse starts flashing
				// fresh.
				_dudTimerDelay = DUD_FLASH_START_TIME;
				_dudTimer = Time.time + DUD_FLASH_START_TIME;
				
				DelayedPickupDestroy dpd = GetComponent<DelayedPickupDestroy>() ;
				if (dpd != null)
				{
					// A dud is freed after 2 seconds instead of the usual delay.
					dpd.OverrideDelay(2.0f);
				}
			}
			else
			{
				// Restores visibility in case a previous flash left the renderer off.
				renderer.enabled = true;
			}
		}
	}
}
