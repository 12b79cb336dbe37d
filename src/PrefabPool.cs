/*
 * Keeps inactive copies of prefabs, grouped by prefab name, to hand out and take back instead of
 * creating and destroying objects. Initialise builds, per PrefabSpawnerInfo, a map from each
 * copy's instance ID to its in-use flag and a PoolInfo with those keys in an array and a cursor
 * into it. GetObject marks a copy in use, advances the cursor, and places and activates it;
 * FreeObject deactivates it, reparents it here and moves the cursor back to it. A scan that wraps
 * round without finding a free copy marks the pool saturated until a copy is freed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PrefabPool : MonoBehaviour
{
	public PrefabSpawnerInfo[] prefabList;
	public bool initOnAwake = true;
	
	/// <summary>
	/// Set in Awake; if several pools wake, the last one assigned is the one every caller reaches.
	/// </summary>
	public static PrefabPool Instance;

	/// <summary>
	/// Pool name, which is the prefab name, to a map from each copy's instance ID to its entry.
	/// </summary>
	private Dictionary<string, Dictionary<int, PooledObjectInfo>>	_objectPools;
	private Dictionary<string, PoolInfo>							_poolInfo;
	
	private class PooledObjectInfo
	{
		public GameObject	objectReference;
		public bool			inUse = false;
		
		public PooledObjectInfo(GameObject objRef)
		{
			objectReference = objRef;
		}
	}
	
	private class PoolInfo
	{
		public bool	IsSaturated
		{
			get
			{
				return _saturatedList;
			}
		}
		public bool IgnoredOnLowMemDevice
		{
			get
			{
				return _ignoreOnLowMem;	
			}
		}
		public int GetFreeKey()
		{
			// Returns the key under the cursor without checking that it is free; GetObject checks
			// inUse itself.
			return keyList[lastFreeIndex];
		}
		
		public void SetFreeKey(int freeKey)
		{
			// The cursor jumps to the freed key, so the next GetObject reuses the most recently
			// freed copy, and any free also clears saturation.
			lastFreeIndex = indexList[freeKey];
			_saturatedList = false;
		}
		
		// loop through pool info looking for next index that is not in use
		// starting from where you last found a free index
		// returns false if none are found, restarts at first index
		
		public bool FindNextFreeIndex(Dictionary<int, PooledObjectInfo> objectPool)
		{
			if (_saturatedList)
			{
				return false;
			}
			// Example with four keys and the cursor at 1: the scan checks 2, 3 and 0, and on
			// coming back to 1 gives up and marks the pool saturated without rechecking 1.
			int rememberLastIndex = lastFreeIndex;
			//seek forward
			while (true)
			{
				lastFreeIndex++;
				
				if (lastFreeIndex > keyList.Length - 1)
				{
					lastFreeIndex = 0;
				}
				
				// if we have looped all the way, break
				if (lastFreeIndex == rememberLastIndex)
				{
					_saturatedList = true;
					return (false);
				}
				
				// scan until we find one that is not being used
				if (objectPool[keyList[lastFreeIndex]].inUse == false)
				{
					return (true);	
				}
			}
		}
		
		private int					lastFreeIndex;
		private int[]				keyList;
		private Dictionary<int, int>indexList;
		private string				poolName;
		private bool				_saturatedList = false;
		private bool				_ignoreOnLowMem = false;
		
		public PoolInfo(Dictionary<int,PooledObjectInfo> objectPool, string name, bool ignoreOnLowMem)
		{
			poolName = name;
			List<int> keys = new List<int>();
			
			indexList = new Dictionary<int, int>();
			_ignoreOnLowMem = ignoreOnLowMem;
			int count = 0;
			
			// Needs Instance already set, which Awake does before Initialise; a low-memory pool
			// gets an empty key list.
			bool isLowMemDevice = ignoreOnLowMem && PrefabPool.Instance.IsLowMemDevice();
			
			if (!isLowMemDevice)
			{
				foreach(KeyValuePair<int, PooledObjectInfo> p in objectPool)
				{
					// indexList maps a key back to its position in keyList so SetFreeKey can move
					// the cursor straight to it.
					indexList[p.Key] = count;
					keys.Add(p.Key);
					count++;
				}
			}
			
			keyList = keys.ToArray();
		}
	}
	
	[Serializable]
	public class PrefabSpawnerInfo
	{
		public GameObject	sourcePrefab;
		public int			poolSize = 8;
		
		public bool			ignoreIfLowMemDevice = false;
	}
		
	void Awake()
	{
		Instance = this;
		
		if (initOnAwake)
		{
			Initialise();
		}
	}
	
	public void Initialise()
	{
		int len = prefabList.Length;
		
		_objectPools = new Dictionary<string, Dictionary<int, PooledObjectInfo>>();
		_poolInfo = new Dictionary<string, PoolInfo>();
		
		for (int i = 0; i < len; i++)
		{
			// A repeated prefab name replaces the earlier entry in both dictionaries.
			_objectPools[prefabList[i].sourcePrefab.name] = CreatePool(prefabList[i]);
			_poolInfo[prefabList[i].sourcePrefab.name] = new PoolInfo(_objectPools[prefabList[i].sourcePrefab.name], prefabList[i].sourcePrefab.name, prefabList[i].ignoreIfLowMemDevice); 
		}
	}
	
	public GameObject GetObject(string poolName, Vector3 position, Quaternion rotation)
	{
		if (!_poolInfo.ContainsKey(poolName))
		{
			Debug.LogError("Unknown Pool Name: " + poolName);
			return (null);	
		}
		
		PoolInfo pinfo = _poolInfo[poolName];
		
		// Nothing is handed out until FreeObject clears saturation.
		if (pinfo.IsSaturated)
		{
			return (null);
		}
		
		bool isLowMemDevice = pinfo.IgnoredOnLowMemDevice && IsLowMemDevice();
		
		if (isLowMemDevice)
		{
			// don't spawn this object
			return (null);
		}
		
		int key = pinfo.GetFreeKey();
		
		if (!_objectPools[poolName].ContainsKey(key))
		{
			Debug.Log("Couldn't Find Object with ID: " + key + " in pool " + poolName);
			return (null);
		}
		
		PooledObjectInfo p = _objectPools[poolName][key];
		// After mixed frees and gets the cursor can rest on a copy still in use, so a scan runs
		// before giving up.
		if (p.inUse)
		{
			if (pinfo.FindNextFreeIndex(_objectPools[poolName]) == false)
			{
				Debug.LogWarning("Could not find a free object for requested pool: " + poolName);
				return (null);
			}
			
			key = pinfo.GetFreeKey();
			
			p = _objectPools[poolName][key];
		}
		
		_objectPools[poolName][key].inUse = true;
		
		// Moves the cursor past the copy just taken so the next call usually finds a free one at
		// once; if none is left, this sets saturation.
		pinfo.FindNextFreeIndex(_objectPools[poolName]);
		
		// Detached from the pool object so the copy moves on its own in the scene.
		p.objectReference.transform.parent = null;
		
		
		p.objectReference.transform.position = position;
		p.objectReference.transform.rotation = rotation;
		p.objectReference.SetActive(true);
		
		return (p.objectReference);
	}
	
	public void FreeObject(GameObject sourceObject)
	{
		
		// Looked up by name and instance ID, so only copies made by this pool and still named
		// after their prefab can be freed; any other object makes the dictionary lookup throw.
		_objectPools[sourceObject.name][sourceObject.GetInstanceID()].inUse = false;
		
		GameObject pooledObject = _objectPools[sourceObject.name][sourceObject.GetInstanceID()].objectReference;
		
		pooledObject.SetActive(false);
		// Reparented under the pool so inactive copies stay grouped here.
		pooledObject.transform.parent = transform;
		
		PoolInfo pinfo = _poolInfo[sourceObject.name];
		pinfo.SetFreeKey(sourceObject.GetInstanceID());		
	}
	
	
	private Dictionary<int, PooledObjectInfo> CreatePool(PrefabSpawnerInfo info)
	{
		Dictionary<int, PooledObjectInfo> pool = new Dictionary<int, PooledObjectInfo>();
		
		bool isLowMemDevice = info.ignoreIfLowMemDevice && IsLowMemDevice();
		
		if (!isLowMemDevice)
		{
			int len = info.poolSize;
			for (int i = 0; i < len; i++)
			{
				GameObject go = UnityEngine.Object.Instantiate(info.sourcePrefab) as GameObject;
				// Renamed to the exact prefab name, without the suffix Instantiate adds, so
				// FreeObject can find the pool from the object's name.
				go.name = info.sourcePrefab.name;
				go.SetActive(false);
				go.transform.parent = transform;
				// Instance IDs are unique per object, so FreeObject can find this entry from the
				// object alone.
				pool[go.GetInstanceID()] = new PooledObjectInfo(go);
			}
		}
		
		return (pool);
	}
	
	public bool IsLowMemDevice()
	{
		// Always false, so ignoreIfLowMemDevice settings change nothing.
		return (false);
	}
}
