using UnityEngine;

/// <summary>
/// A weapon that fires shots from the AmmoPool; its id is the owner id the shots carry, so a shot
/// can find who fired it.
/// </summary>
public class WeaponRanged : Weapon
{
	protected override void Awake()
	{
		_type = GlobalDefines.WEAPON_TYPE.RANGED;

		base.Awake();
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
