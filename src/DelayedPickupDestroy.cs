/*
 * Frees its object back to PrefabPool a set delay after each enable; OverrideDelay can swap a
 * still pending wait for a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayedPickupDestroy : MonoBehaviour
{
	public float delay = 3.0f;
		
	private bool _coroutineRunning = false;
	
	private void OnEnable()
	{
		// Started by name so OverrideDelay can stop it with StopCoroutine(string).
		StartCoroutine("FreePickup");
	}
	
	public void OverrideDelay( float newDelay )
	{
		// Only acts while the default wait is pending.
		if (_coroutineRunning)
		{
			StopCoroutine("FreePickup");
			_coroutineRunning = false;
			
			StartCoroutine(FreePickupOverride(newDelay));
		}
	}
	
	IEnumerator FreePickupOverride(float newDelay)
	{
		yield return new WaitForSeconds(newDelay);

		if (PrefabPool.Instance != null)
		{
			PrefabPool.Instance.FreeObject(gameObject);
		}
	}
	
	IEnumerator FreePickup()
	{
		_coroutineRunning = true;
		yield return new WaitForSeconds(delay);
		
		// Free this pickup object (if we are a pool)
		if (PrefabPool.Instance != null)
		{
			PrefabPool.Instance.FreeObject(gameObject);
		}
		
		_coroutineRunning = false;
	}
}
