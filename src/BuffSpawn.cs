/*
 * Unity component exposing one public float, damageReduction, and no behaviour.
 */
using UnityEngine;
using GlobalDefines;

public class BuffSpawn : MonoBehaviour {		
	public float damageReduction;
}
