/*
 * Keeps one shared pool of ammo GameObjects, with a list per ammo kind, so shots reuse inactive
 * instances instead of loading a prefab each time. The pool is built on first access to
 * _pInstance, and the constructor pre-builds a batch of each kind under a holder object that
 * survives scene loads. GetAmmoInstance takes a free entry, or instantiates a new one when none is
 * free, then marks it in use by the firing weapon's id and unparents it. FreeAmmo finds the entry
 * by weapon id and the ammo's own id, deactivates it and parks it under the holder again. The
 * scratch fields _tempData and _tempList pass each helper's result back to its public caller,
 * which clears them afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmmoPool
{
	#region Fields
	/// <summary>
	/// Instances pre-built per ammo kind; with four kinds, first access to _pInstance creates 100
	/// objects.
	/// </summary>
	private const int _cInitialPoolNumber = 25;
	private static readonly string _cAmmoHolderObjectName = "xxxUnusedAmmos";

	private static AmmoPool _instance;

	/// <summary>
	/// CreateAmmoInstanceFromData and FindExistingAmmoInstance leave their result here, and each
	/// public caller reads it and then resets it to null.
	/// </summary>
	private AmmoData _tempData;
	private GameObject _ammoPoolObj;

	private List<AmmoData> _tempList;
	/// <summary>
	/// Holds one entry for each kind from LASER_BLUE up to but excluding NUM_AMMOS, so indexing any
	/// other kind throws.
	/// </summary>
	private Dictionary<GlobalDefines.AMMO, List<AmmoData>> _ammos;
	#endregion
	
	#region Initialization
	private AmmoPool()
	{
		_ammos = new Dictionary<GlobalDefines.AMMO, List<AmmoData>>((int)GlobalDefines.AMMO.NUM_AMMOS);

		// create lists for everything
		for (GlobalDefines.AMMO x = GlobalDefines.AMMO.LASER_BLUE; x < GlobalDefines.AMMO.NUM_AMMOS; ++x)
		{
			_ammos.Add(x, new List<AmmoData>());
		}

		// Every pooled object is parented here while idle, and DontDestroyOnLoad keeps the holder
		// alive across scene loads.
		_ammoPoolObj = new GameObject(_cAmmoHolderObjectName);
		GameObject.DontDestroyOnLoad(_ammoPoolObj);

		for (GlobalDefines.AMMO x = GlobalDefines.AMMO.LASER_BLUE; x < GlobalDefines.AMMO.NUM_AMMOS; ++x)
		{
			for (int i = 0; i < _cInitialPoolNumber; ++i)
			{
				// CreateAmmoInstanceFromData already adds each new instance to its list, so
				// pre-making only deactivates the instance and parks it.
				PreMakeAmmoOfType(x);
			}
		}
	}

    //
    // Singleton instance
    //
    public static AmmoPool _pInstance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AmmoPool();
			}
			return _instance;
		}
	}

	//
	// cleanup everything
	//
	~AmmoPool() // basically done when the game ends
	{
		ClearAmmoPool();
		_ammos = null;
		GameObject.Destroy(_ammoPoolObj);
	}
	#endregion

	#region AmmoPull methods
	public void PreMakeAmmoOfType(GlobalDefines.AMMO type)
	{
		if (type == GlobalDefines.AMMO.INVALID_AMMO)
		{
			return;
		}

		// build it
		CreateAmmoInstanceFromData(type);
		// _tempData is null when the data facade is missing, the prefab fails to load, or the
		// prefab has no Ammo component, so nothing is parked in those cases.
		if (_tempData != null && _tempData._ammoObj != null)
		{
			// set the new stuff
			_tempData._ammoObj.SetActive(false);
			_tempData._ammoObj.transform.parent = _ammoPoolObj.transform;
			_tempData._ammoObj.transform.localPosition = Vector3.zero;
		}
		_tempData = null;
	}

	public void GetAmmoInstance(GlobalDefines.AMMO ammo, int ownerIdWeaponRanged, out Ammo ammoScript)
	{
        ammoScript = null;
		if (ammo == GlobalDefines.AMMO.INVALID_AMMO)
		{
			return;
		}
		
		// A kind's list grows only when every entry is in use, so its size follows peak demand,
		// and only ClearAmmoPool empties it.
		if (!FindExistingAmmoInstance(ammo))
		{
			CreateAmmoInstanceFromData(ammo);
		}
		
		// set to return
		if (_tempData != null)
		{
            ammoScript = _tempData._ammoScript;
			// The kind is stamped onto the script so that Ammo can hand it back to FreeAmmo when
			// the shot expires.
			ammoScript._pAmmo = ammo;
			// StartUse only unparents the object; Ammo.Shoot activates it later.
			_tempData.StartUse(ownerIdWeaponRanged);
		}
		_tempData = null;
	}

	//
	// basically whenever we need to kill an ammo instance
	//
	public void FreeAmmo(GlobalDefines.AMMO ammo, int idAmmo, int ownerIdWeaponRanged)
	{
		if (_ammos.Count <= (int)ammo)
		{
			return;
		}
		_tempList = _ammos[ammo];

		// There is no break after a match, so the whole list is scanned on every free.
		foreach (AmmoData ammoData in _tempList)
		{
			if (ammoData == null)
			{
				continue;
			}

			// check 1
			if (!ammoData.IsInUse())
			{
				continue;
			}
			if (ammoData._ammoScript == null)
			{
				continue;
			}
			if (ammoData._ammoObj == null)
			{
				continue;
			}

			// check 2
			if (ammoData._currentOwnerIdWeaponRanged == ownerIdWeaponRanged &&
				idAmmo == ammoData._ammoScript._pIdAmmo)
			{
				// This is reached only when both the weapon id stored by StartUse and the id from
				// Ammo.Awake match, so an entry reused by another weapon is not released by a
				// stale call.
				ammoData.StopUse();

				// put it back in the pool
				if (_ammoPoolObj != null)
				{
					// StopUse has just unparented the object; it is put back under the holder and
					// centred on it.
					ammoData._ammoObj.transform.parent = _ammoPoolObj.transform;
				}
				ammoData._ammoObj.transform.localPosition = Vector3.zero;
			}
		}

		_tempList = null;
	}

	private bool FindExistingAmmoInstance(GlobalDefines.AMMO ammo)
	{
		_tempList = _ammos[ammo];

		foreach (AmmoData ammoData in _tempList)
		{
			if (ammoData == null)
			{
				continue;
			}
			if (ammoData.IsInUse())
			{
				continue;
			}
			// Entries whose object or script has been destroyed are skipped but stay in the list.
			if (ammoData._ammoObj != null && ammoData._ammoScript != null)
			{
				_tempData = ammoData;
				return true;
			}
		}
		_tempList = null;
		return false;
	}

	private void CreateAmmoInstanceFromData(GlobalDefines.AMMO type)
	{
		// Returning early leaves _tempData as it was, and the public callers have already set it
		// to null.
		if (Facades<GameDataFacade>.Instance == null)
		{
			return;
		}

		// create instance
		_tempData = new AmmoData();
        _tempData._ammoObj = Object.Instantiate(Resources.Load(GlobalDefines.GameDefines.GetAmmoNameFromType(type))) as GameObject;

		if (_tempData._ammoObj != null)
		{

			// make sure the prefab has an ammo component
			_tempData._ammoScript = _tempData._ammoObj.GetComponent<Ammo>();
			if (_tempData._ammoScript == null)
			{
				Debug.LogWarning("AmmoPool::CreateAmmoInstanceFromData - SETUP ISSUE this ammo prefab does not have a ammo script component, it needs one.... Type: " + type);

				GameObject.Destroy(_tempData._ammoObj);
				_tempData = null; // free up memory
			}
			else
			{
				// Only instances that carry an Ammo script are registered, and each is kept across
				// scene loads.
				_ammos[type].Add(_tempData);
				GameObject.DontDestroyOnLoad(_tempData._ammoObj);
			}
		}
		else
		{
			Debug.LogWarning("AmmoPool::CreateAmmoInstanceFromData - could not create the ammo from pRefab. Prefab Name: " + GlobalDefines.GameDefines._globalDummyNeuron.Text);
			_tempData = null;
		}
	}

	public void ClearAmmoPool()
	{
		foreach (KeyValuePair<GlobalDefines.AMMO, List<AmmoData>> kvp in _ammos)
		{
			if(kvp.Value == null)
			{
				continue;
			}
			foreach(AmmoData ammoData in kvp.Value)
			{
				if (ammoData == null)
				{
					continue;
				}
				if (ammoData._ammoObj != null)
				{
					GameObject.Destroy(ammoData._ammoObj);
				}
				ammoData.ResetAll();
			}
			// The keys stay, so a later GetAmmoInstance builds fresh instances on demand.
			kvp.Value.Clear();
		}
	}
	#endregion

	#region Helper Class - Ammodata
	/// <summary>
	/// Holds the bookkeeping for one pooled instance: its object, its script, and which weapon
	/// fired it.
	/// </summary>
	internal class AmmoData
	{
		internal int _currentOwnerIdWeaponRanged = GlobalDefines.GameDefines._cInvalidId;

		private bool _inUse = false;

		internal GameObject _ammoObj = null;
		internal Ammo _ammoScript = null;

		public AmmoData() {}

		~AmmoData()
		{
			ResetAll();
		}

		internal void ResetAll()
		{
			_inUse = false;
			_currentOwnerIdWeaponRanged = GlobalDefines.GameDefines._cInvalidId;
			_ammoScript = null;
			_ammoObj = null;
		}

		internal void StartUse(int ownerIdWeaponRanged)
		{
			_inUse = true;
			_currentOwnerIdWeaponRanged = ownerIdWeaponRanged;

			if (_ammoObj != null)
			{
				_ammoObj.transform.parent = null;
			}
		}

		internal void StopUse()
		{
			_inUse = false;
			_currentOwnerIdWeaponRanged = GlobalDefines.GameDefines._cInvalidId;

			if (_ammoObj != null)
			{
				// The object is deactivated and the scale that Ammo.SetScale captured is restored
				// before the entry is offered again.
				_ammoObj.SetActive(false);
				_ammoObj.transform.parent = null;
				_ammoScript.ResetScale();
			}
		}

		internal bool IsInUse()
		{
			// Both the flag and a valid owner id are required, so StartUse with _cInvalidId leaves
			// the entry looking free.
			return (_inUse && _currentOwnerIdWeaponRanged != GlobalDefines.GameDefines._cInvalidId);
		}
	}
	#endregion
}
