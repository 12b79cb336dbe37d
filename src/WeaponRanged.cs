using UnityEngine;

/// <summary>
/// A weapon that fires shots from the AmmoPool; its id is the owner id the shots carry, so a shot
/// can find who fired it.
/// </summary>
public class WeaponRanged : Weapon
{
	private const float _cShotSpeed = 30f;

	/// <summary>
	/// The shot it fires.
	/// </summary>
	public GlobalDefines.AMMO ammo = GlobalDefines.AMMO.LASER_BLUE;

	private float _scale = 1f;

	protected override void Awake()
	{
		_type = GlobalDefines.WEAPON_TYPE.RANGED;

		base.Awake();
	}

	protected override void OnScaleChanged(float newScale)
	{
		_scale = newScale;
	}

	/// <summary>
	/// Takes a shot from the pool and shoots it from the attach marker at the point, with the
	/// weapon's damage, scaled as the weapon is; the owner's own side is not hit.
	/// </summary>
	public void Fire(Vector3 targetPos)
	{
		Ammo shot;
		AmmoPool._pInstance.GetAmmoInstance(ammo, _idWeapon, out shot);
		if (shot == null)
		{
			Debug.LogWarning("WeaponRanged::Fire - no shot of type " + ammo + " for " + name);
			return;
		}

		Vector3 muzzle = _attachMarker != null ? _attachMarker.position : transform.position;
		shot.transform.position = muzzle;
		shot.transform.forward = (targetPos - muzzle).normalized;
		shot.SetScale(_scale);
		shot._pOwnerGroup = _ownerCharacter._pGroup;
		shot._pDamageType = _damageType;
		shot.Shoot(_idWeapon, _cShotSpeed, _pDamage, _ownerCharacter.gameObject.layer);
	}

	/// <summary>
	/// Linear search of the live weapons for a ranged one with this id; foundWeapon is left
	/// untouched when there is none.
	/// </summary>
	public static bool FindWeaponRanged(int idWeapon, ref WeaponRanged foundWeapon)
	{
		foreach (Weapon weapon in _pListWeapon)
		{
			WeaponRanged ranged = weapon as WeaponRanged;
			if (ranged != null && ranged._pIdWeapon == idWeapon)
			{
				foundWeapon = ranged;
				return true;
			}
		}
		return false;
	}
}
