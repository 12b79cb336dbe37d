/*
 * Spawns quantity copies of a named pool object at this position, each with a random yaw if
 * randomRotation is set, marking any Pickup on them as a dud when spawnDuds is set.
 */
using System;
using UnityEngine;

public class PickupSpawner : MonoBehaviour
{
	public string type;
	
	public bool testSpawn;
	public bool spawnDuds;
	
	public int quantity = 1;
	public bool randomRotation = true;
	
	public void Spawn()
	{
		if (PrefabPool.Instance == null)
		{
			return;
		}
		
		PrefabPool pool = PrefabPool.Instance;
		
		// Stays identity for every copy when randomRotation is off.
		Quaternion rot = Quaternion.identity;
		for (int i = 0 ; i < quantity; i++)
		{
			if (randomRotation)
			{
				rot = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 360), 0));				
			}
			
			GameObject f = pool.GetObject(type, transform.position, rot);
			
			if (f != null)
			{
				Pickup p = f.GetComponent<Pickup>();
				if (p != null)
				{
					p._pIsDud = spawnDuds;
				}
			}
		}
		
		// The dud flag applies to one Spawn call only.
		spawnDuds = false;
	}
	
	void Update()
	{
		if (testSpawn)
		{
			testSpawn = false;
			Spawn();
		}
	}

}
