using System.Collections.Generic;
using GlobalDefines;
using UnityEngine;

/// <summary>
/// The script on each character prefab. The CharacterPool sets its rate of fire from game data;
/// the actor that takes it sets its owner, side and group.
/// </summary>
public class Character : MonoBehaviour
{
	public float maxHealth = 10f;

	private Actor _ownerActor;
	private ALLEGIANCE _allegiance = ALLEGIANCE.NEUTRAL;
	private GROUP _group = GROUP.INVALID_GROUP;
	private float _rateOfFire;
	private CharacterMecanimHandler _mecanimHandler;
	private List<Weapon> _weapons = new List<Weapon>();

	public Actor _pOwnerActor
	{
		get { return _ownerActor; }
		set { _ownerActor = value; }
	}

	public ALLEGIANCE _pAllegiance
	{
		get { return _allegiance; }
		set { _allegiance = value; }
	}

	public GROUP _pGroup
	{
		get { return _group; }
		set { _group = value; }
	}

	public float _pRateOfFire
	{
		get { return _rateOfFire; }
		set { _rateOfFire = value; }
	}

	public bool _pAnimIsPlayingOneShot
	{
		get { return _mecanimHandler != null && _mecanimHandler.IsPlayingOneShotAnim(); }
	}

	/// <summary>
	/// The weapons the character holds: those on it and its children as it goes into play.
	/// </summary>
	public List<Weapon> _pWeapons
	{
		get { return _weapons; }
	}

	void Awake()
	{
		_mecanimHandler = GetComponentInChildren<CharacterMecanimHandler>();
	}

	void OnEnable()
	{
		_weapons.Clear();
		_weapons.AddRange(GetComponentsInChildren<Weapon>());
	}

	/// <summary>
	/// Forgets the weapons the character holds, as it goes back to the pool.
	/// </summary>
	public void ClearWeaponsList()
	{
		_weapons.Clear();
	}
}
