using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A fired shot that travels from its muzzle to the point found by a single raycast at fire time,
/// then damages or reflects off the actor it hit and hands itself back to AmmoPool.
/// </summary>
public class Ammo: MonoBehaviour
{
	#region Fields
	private const float	_cReflectedDamageMutiplier = 0.7f;
	private const float _cReflectedAccuracyCone = 20.0f;
	private const string _cReflectionSfx = "Lightsaber_ClashShort";

	protected GlobalDefines.AMMO	_ammo = GlobalDefines.AMMO.INVALID_AMMO;
	/// <summary>
	/// GameDefines._cInvalidFloat is the "unset" marker for both limits; Update treats a limit as active only
	/// when it is positive and differs from this value.
	/// </summary>
	private float					_lifeTime = GlobalDefines.GameDefines._cInvalidFloat;
	private float					_lifeDisplacementSqrd = GlobalDefines.GameDefines._cInvalidFloat;

	private int						_idAmmo;
	private int                     _ownerIdWeaponRanged;
	private int						_mask;
	private Ray						_ray;
	private RaycastHit				_hitInfo = new RaycastHit();
	private float					_actorScale;

	private float					_speed;
	private float					_baseDamage;
	private Actor					_actorToDamage;

	private GlobalDefines.GROUP		_ownerGroup;

	private Vector3					_initialScale;
	private Vector3					_initialPos;

	private GameObject				_dummyObj;
	private GlobalDefines.DAMAGE_TYPE _damageType;

	private WeaponRanged _dummyWeaponRanged;
	#endregion

	#region Initialization
	/// <summary>
	/// Ids only grow and are never reused, so a pooled shot keeps the same id for its whole life
	/// and FreeAmmo can match on it.
	/// </summary>
	private static int _nextIdAmmo = 0;
	private static List<Ammo> _ammos = new List<Ammo>();

	public static List<Ammo> _pListAmmo
	{
		get
		{
			return _ammos;
		}
	}

	public int _pIdAmmo
	{
		get
		{
			return _idAmmo;
		}
	}

	public GlobalDefines.AMMO _pAmmo
	{
		get
		{
			return _ammo;
		}
		set
		{
			_ammo = value;
		}
	}

	public GlobalDefines.GROUP _pOwnerGroup
	{
		get
		{
			return _ownerGroup;
		}
		set
		{
			_ownerGroup = value;
		}
	}

	public GlobalDefines.DAMAGE_TYPE _pDamageType
	{
		get
		{
			return _damageType;
		}
		set
		{
			_damageType = value;
		}
	}

	private void Awake()
	{
        // Guards against registering the same instance twice, which would also burn an extra id.
        if (!_ammos.Contains(this))
        {
            _ammos.Add(this);
            _idAmmo = _nextIdAmmo++;
        }
	}

	//
	// handles the list removal properly
	//
	public void OnDestroy()
	{
		_ammos.Remove(this);
	}
	#endregion

	#region Update/Draw
	/// <summary>
	/// Each frame either advances the shot or, once its time or distance limit is reached, resolves
	/// the hit and frees it. With neither limit set the shot is finished at once.
	/// </summary>
	private void Update()
	{
		bool isMoving = false;
		bool timesUp = false;

		// depreciated, use lifetimedisplacement
		if (_lifeTime > 0.0f && _lifeTime != GlobalDefines.GameDefines._cInvalidFloat)
		{
			_lifeTime -= Time.deltaTime;
			isMoving = true;
			if (_lifeTime <= 0.0f)
			{
				timesUp = true;
			}
		}
		else if (_lifeDisplacementSqrd > 0.0f && _lifeDisplacementSqrd != GlobalDefines.GameDefines._cInvalidFloat)
		{
			isMoving = true;
			// Distance is compared squared to avoid a square root; Shoot stores the hit distance
			// squared, e.g. a hit 10 units away gives 100.
			if ((_initialPos - transform.position).sqrMagnitude >= _lifeDisplacementSqrd)
			{
				timesUp = true;
			}
		}
		else
		{
			timesUp = true;
		}

		// if lifetime is over, we need to move things on
		if (timesUp)
		{
			// The hit actor was chosen at fire time, so it is checked again here in case it died
			// or was disabled while the shot was in flight.
			if(_actorToDamage != null && _actorToDamage.gameObject.activeInHierarchy && _actorToDamage._pIsAlive)
			{
				if (GlobalDefines.GameDefines.CanGroupTypeAmmoBeReflected(_pOwnerGroup) && _actorToDamage.ShouldActorReflectAmmo(this))
				{
					// Reflect re-aims the shot and sets new limits, so the shot must stay out of
					// the pool and keep flying.
					Reflect();
					return;
				}
				_actorToDamage.TakeDamage(_baseDamage, _pDamageType, transform.position, transform.forward);
				_actorToDamage = null;
			}

			// Both limits go back to the marker before freeing so a reused shot starts with no
			// leftover limit.
			_lifeDisplacementSqrd = GlobalDefines.GameDefines._cInvalidFloat;
			_lifeTime = GlobalDefines.GameDefines._cInvalidFloat;

			// give the status report to the ammo pool
			AmmoPool._pInstance.FreeAmmo(_ammo, _idAmmo, _ownerIdWeaponRanged);
		}
		else if (isMoving)
		{
			// Speed is multiplied by the scale from SetScale; if SetScale was never called the
			// scale is zero and the shot does not move.
			transform.position += transform.forward * _speed * Time.deltaTime * _actorScale;
		}
	}
	#endregion

	#region Transformation methods
	/// <summary>
	/// The scale is applied to the world scale, so the result depends on the parent the shot has at
	/// this moment.
	/// </summary>
	public void SetScale(float scale)
	{
		_initialScale = transform.localScale;
		transform.localScale = transform.lossyScale * scale;
		_actorScale = scale;
	}

	public void ResetScale()
	{
		transform.localScale = _initialScale;
	}
	#endregion

	#region Fire/Damage methods
	/// <summary>
	/// Finds the hit target up front with one raycast, then only moves in a straight line; anything
	/// that steps into the path later is never hit. Returns false when the shot was freed instead
	/// of fired.
	/// </summary>
	public bool Shoot(int weaponRangedId, float speed, float baseDamage, int ownerLayer)
	{
		// track who is getting hit
		_actorToDamage = null;
		_dummyObj = null;
		_ownerIdWeaponRanged = weaponRangedId; // keep track of who shot this bullet

		// set the params
		_initialPos = transform.position;
		_speed = speed;
		_baseDamage = baseDamage;

		// get the ray info
		_ray.origin = transform.position;
		_ray.direction = transform.forward;

		// make the mask
		_mask = 1 << ownerLayer | 1 << GlobalDefines.GameDefines._cLayerTriggers | 1 << GlobalDefines.GameDefines._cLayerUnitClickBox;
		_mask = ~_mask;

		// check to see if you hit
		Physics.Raycast(_ray, out _hitInfo, float.PositiveInfinity, _mask);

		// if my hit collider isnt null
		if (_hitInfo.collider != null)
		{
			// cant hit invisible walls and triggers
			if(_hitInfo.collider.gameObject.layer == GlobalDefines.GameDefines._cLayerWalls || _hitInfo.collider.gameObject.layer == GlobalDefines.GameDefines._cLayerEnvironment)
			{
				// freeAmmo 
				AmmoPool._pInstance.FreeAmmo(_ammo, _idAmmo, _ownerIdWeaponRanged);
				return false;
			}

			// set life displacemtn
			_lifeDisplacementSqrd = _hitInfo.distance * _hitInfo.distance;
			if (gameObject.collider != null)
			{
                // Stops the shot short of the hit point by half its collider's z extent.
                float stopDistance = _hitInfo.distance - gameObject.collider.bounds.extents.z * 0.5f;
                _lifeDisplacementSqrd = stopDistance * stopDistance;
			}

			if (GlobalDefines.GameDefines.IsActorLayer(_hitInfo.collider.gameObject.layer))
			{
				_dummyObj = _hitInfo.collider.gameObject;
				if (_dummyObj != null)
				{
					// first time use the component
					_actorToDamage = _dummyObj.GetComponent<Actor>();
					if (_actorToDamage == null)
					{
						// The collider may be on a child object, so the parents are searched up to
						// the root for the Actor.
						while (_dummyObj.transform.parent != null)
						{
							_dummyObj = _dummyObj.transform.parent.gameObject;
							if (_dummyObj != null)
							{
								_actorToDamage = _dummyObj.GetComponent<Actor>();
								if (_actorToDamage != null)
								{
									break;
								}
							}
						}
					}
				}

				if (_actorToDamage == null)
				{
                    Debug.LogWarning("Ammo::Shoot - objet on actor layer does not have an actor component! - " + _hitInfo.collider.gameObject.name);
					// An actor-layer object without an Actor still gets the damage, delivered at
					// fire time rather than on arrival.
					_hitInfo.collider.gameObject.SendMessageUpwards("TakeDamage", _baseDamage, SendMessageOptions.DontRequireReceiver);
				}

				// we dont actually need the ref
				_dummyObj = null;
			}
		}
		else
		{
			// set the default lifetime
			_lifeTime = GlobalDefines.GameDefines._cLaserLifeTime;
		}

		gameObject.SetActive(true);
		return true;
	}

	/// <summary>
	/// Sends the shot back from the blocking actor and raycasts again for a new target. The
	/// blocker's layer is masked so the return shot cannot hit it again.
	/// </summary>
	private void Reflect()
	{
		// get the mask so we dont hit crap
		if (_actorToDamage != null && _actorToDamage._pIsAlive && _actorToDamage._pCharacter != null)
		{
			_mask = 1 << _actorToDamage._pCharacter.gameObject.layer | 1 << GlobalDefines.GameDefines._cLayerTriggers | 1 << GlobalDefines.GameDefines._cLayerUnitClickBox;
			_mask = ~_mask;
		}

		// clear stuff out
		_actorToDamage = null;
		_dummyObj = null;

		// rotate toward target depending on stuff
		bool hasTarget = false;
		if (GlobalInGameData._pIsMonitoringRank && 
			WeaponRanged.FindWeaponRanged(_ownerIdWeaponRanged, ref _dummyWeaponRanged) &&
            _dummyWeaponRanged._pCharacterOwner != null && _dummyWeaponRanged._pCharacterOwner._pOwnerActor != null &&
			_dummyWeaponRanged._pCharacterOwner._pOwnerActor._pIsAlive)
		{
			// When the rank mode applies and the shooter's weapon is found alive, the shot is
			// aimed along the line from its owner's target position through the shot; in all other
			// cases it simply turns around.
			transform.forward = (transform.position - _dummyWeaponRanged._pCharacterOwner._pOwnerActor._pTargetPos).normalized;
			hasTarget = true; 
		}
		if (!hasTarget)
		{
			transform.forward = -transform.forward;
		}

		// particle
		PrefabPool.Instance.GetObject(GlobalDefines.GameDefines._cPfxName_MiniFigHit, transform.position, transform.rotation);

		if (SoundManager.Instance != null)
		{
			SoundManager.Instance.PlayOneShot3DSound(_cReflectionSfx, transform.position);
		}

		// Random yaw spread of up to 10 degrees either way in rank mode, otherwise 20.
		float cone = GlobalInGameData._pIsMonitoringRank ? 10.0f : _cReflectedAccuracyCone;
		transform.Rotate(Vector3.up, Random.Range(-cone, cone));

		// set the params
		_initialPos = transform.position;
		// Each reflection outside rank mode multiplies the damage by 0.7, so two bounces leave 49
		// percent.
		_baseDamage *= GlobalInGameData._pIsMonitoringRank ? 1.0f : _cReflectedDamageMutiplier;  // lower the damage

		// get the ray info
		_ray.origin = transform.position;
		_ray.direction = transform.forward;

		// check to see if you hit
		Physics.Raycast(_ray, out _hitInfo, float.PositiveInfinity, _mask);

		// if my hit collider isnt null
		if (_hitInfo.collider != null)
		{
			// set life displacemtn
			_lifeDisplacementSqrd = _hitInfo.distance * _hitInfo.distance;

			if (GlobalDefines.GameDefines.IsActorLayer(_hitInfo.collider.gameObject.layer))
			{
				_dummyObj = _hitInfo.collider.gameObject;
				if (_dummyObj != null)
				{
					// first time use the component
					_actorToDamage = _dummyObj.GetComponent<Actor>();
					if (_actorToDamage == null)
					{
						while (_dummyObj.transform.parent != null)
						{
							_dummyObj = _dummyObj.transform.parent.gameObject;
							if (_dummyObj != null)
							{
								_actorToDamage = _dummyObj.GetComponent<Actor>();
								if (_actorToDamage != null)
								{
									break;
								}
							}
						}
					}
				}

				if (_actorToDamage == null)
				{
                    Debug.LogWarning("Ammo::Shoot - objet on actor layer does not have an actor component! - " + _hitInfo.collider.gameObject.name);
					_hitInfo.collider.gameObject.SendMessageUpwards("TakeDamage", _baseDamage, SendMessageOptions.DontRequireReceiver);
				}

				// we dont actually need the ref
				_dummyObj = null;
			}
		}
		else
		{
			// set the default lifetime
			_lifeTime = GlobalDefines.GameDefines._cLaserLifeTime;
		}
	}
	#endregion
}
