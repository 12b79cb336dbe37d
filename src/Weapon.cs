/*
 * Base component for weapons. Each instance joins a static registry with a sequential id in Awake
 * and leaves it in OnDestroy, and FindWeapon looks weapons up by that id. _pDamage scales the base
 * damage for owners in the player squad. AttachWeaponToMarker scales and parents the root
 * transform and saves the old scale for ResetScale, and OnScaleChanged lets subclasses react to
 * both.
 */
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
	protected GlobalDefines.WEAPON      _weapon = GlobalDefines.WEAPON.INVALID_WEAPON;
	protected GlobalDefines.WEAPON_TYPE _type = GlobalDefines.WEAPON_TYPE.INVALID;
	protected GlobalDefines.DAMAGE_TYPE _damageType = GlobalDefines.DAMAGE_TYPE.INVALID;
	
	protected int       	_idWeapon;
	protected int   		_characterOwnerGameObjectHash;
	protected Weapon 	_dummyWeapon;
	protected Character 	_dummyChar;
	protected Character 	_ownerCharacter;

	[SerializeField]
	protected Transform 	_attachMarker;

	private float	     _damageAmountBase;
	private Vector3 		_initialScale;
	private Transform 	_rootTransform;

	private static int _nextIdWeapon = 0;
	private static List<Weapon> _weapons = new List<Weapon>();

	public static List<Weapon> _pListWeapon
	{
		get
		{
			return _weapons;
		}
	}

	public int _pIdWeapon
	{
		get
		{
			return _idWeapon;
		}
	}

	public int _pCharacterGameObjectHash
	{
		set
		{
			_characterOwnerGameObjectHash = value;
		}
	}

	public Character _pCharacterOwner
	{
		get
		{
			return _ownerCharacter;
		}
		set
		{
			_ownerCharacter = value;
		}
	}

	public GlobalDefines.WEAPON _pWeapon
	{
		get
		{
			return _weapon;
		}
		set
		{
			_weapon = value;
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

	public GlobalDefines.WEAPON_TYPE _pWeaponType
	{
		get
		{
			return _type;
		}
	}

	public Transform _pRootTransform
	{
		get
		{
			return _rootTransform;
		}
		set
		{
			_rootTransform = value;
		}
	}

	public float _pDamage
	{
		get
		{
			// Example: base 10, rank multiplier 1.5 and cheat multiplier 2 give 30; other owners
			// get the base value unchanged.
			if (_pCharacterOwner != null && ActorAllegiance.IsUsingPlayerSquad(_pCharacterOwner._pAllegiance))
			{
				return (_damageAmountBase * GlobalInGameData.GetRankMultiplier(GlobalDefines.RANK_EFFECT.DAMAGE, _pCharacterOwner._pGroup) * CheatMonitor._pInstance.CheatDamageMultiplier());
			}
			return _damageAmountBase;
		}
		set
		{
			_damageAmountBase = value;
		}
	}

	public Transform _pAttachMarker
	{
		get
		{
			return _attachMarker;
		}
	}

	/// <summary>
	/// This is a linear search, and foundWeapon is left untouched when the method returns false.
	/// </summary>
	public static bool FindWeapon(int idWeapon, ref Weapon foundWeapon)
	{
		foreach (Weapon s in _pListWeapon)
		{
            if (s == null)
			{
				continue;
			}
            if (s._pIdWeapon == idWeapon)
			{
                foundWeapon = s;
				return true;
			}
		}
		return false;
	}

	protected virtual void Awake()
	{
		// The root falls back to this transform unless it was assigned before Awake.
		if (_rootTransform == null)
		{
			_rootTransform = transform;
		}

        // Ids come from a counter that is never reset, so destroyed weapons' ids are never reused.
        if (!_weapons.Contains(this))
        {
            _weapons.Add(this);
            _idWeapon = _nextIdWeapon++;
        }
	}

	//
	// handles the list removal properly
	//
	public virtual void OnDestroy()
	{
		_weapons.Remove(this);
	}

	public void ResetScale()
	{
		_pRootTransform.localScale = _initialScale;
		OnScaleChanged(1.0f);
	}

	//
	// derived classes can override this function
	//
	protected virtual void OnScaleChanged(float newScale)
	{ }

	public virtual void ResetOnStopUse()
	{
		ResetScale();
	}

	public void AttachWeaponToMarker(ref Transform destination, float scale)
	{
		if (destination == null)
		{
			return;
		}
		if (_attachMarker == null)
		{
			return;
		}

		// The saved scale is what ResetScale restores, so ResetScale must run before the next
		// attach to return to the original size.
		_initialScale = _pRootTransform.localScale;
		// The world scale is multiplied into the local scale before parenting; for example, lossy
		// 2 and scale 0.5 give a local scale of 1.
		_pRootTransform.localScale = _pRootTransform.lossyScale * scale;

		// After matching the destination's pose, the root is shifted by its offset from the
		// marker. For example, with the root at 0 and the marker at 0.3, the root moves to -0.3,
		// which puts the marker on the destination; the parent is then set with the world pose
		// kept.
		_pRootTransform.rotation = destination.rotation;
		_pRootTransform.position = destination.position;

		// adjust my position by the marker diff
		_pRootTransform.position = _pRootTransform.position + (_pRootTransform.position - _attachMarker.position);

		// now attach
		_pRootTransform.parent = destination;

		OnScaleChanged(scale);
	}
}
