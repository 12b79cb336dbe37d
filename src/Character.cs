using System.Collections.Generic;
using DeepThought;
using GlobalDefines;
using UnityEngine;

/// <summary>
/// The script on each character prefab. The CharacterPool sets its rate of fire from game data;
/// the actor that takes it sets its owner, side and group, and hands out its weapons.
/// </summary>
public class Character : MonoBehaviour
{
	public float maxHealth = 10f;
	/// <summary>
	/// Units a second it moves at.
	/// </summary>
	public float moveSpeed = 3f;
	/// <summary>
	/// How near its target it must be to attack: the reach of its weapons.
	/// </summary>
	public float range = 6f;

	private const string _cNodeName_Damage = "damage";
	private const string _cNodeName_DamageType = "damageType";

	private Actor _ownerActor;
	private ALLEGIANCE _allegiance = ALLEGIANCE.NEUTRAL;
	private GROUP _group = GROUP.INVALID_GROUP;
	private float _rateOfFire;
	private CharacterMecanimHandler _mecanimHandler;
	private Animator _animator;
	private CharacterTreads _treads;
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

	/// <summary>
	/// Shots a second.
	/// </summary>
	public float _pRateOfFire
	{
		get { return _rateOfFire; }
		set { _rateOfFire = value; }
	}

	public CharacterMecanimHandler _pMecanimHandler
	{
		get { return _mecanimHandler; }
	}

	public bool _pAnimIsPlayingOneShot
	{
		get { return _mecanimHandler != null && _mecanimHandler.IsPlayingOneShotAnim(); }
	}

	/// <summary>
	/// True once its death has begun to play: the death state is entered a frame after the handler
	/// asks for it.
	/// </summary>
	public bool _pIsPlayingDeath
	{
		get { return IsInBaseState("Death"); }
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
		_animator = GetComponentInChildren<Animator>();
		_treads = GetComponentInChildren<CharacterTreads>();
	}

	void OnEnable()
	{
		_weapons.Clear();
		_weapons.AddRange(GetComponentsInChildren<Weapon>());
	}

	private bool IsInBaseState(string tag)
	{
		return _animator != null && !_animator.IsInTransition(0) && _animator.GetCurrentAnimatorStateInfo(0).IsTag(tag);
	}

	/// <summary>
	/// A swing sweeps the blades through what is in reach: a melee weapon's trigger is live only
	/// while an attack plays, not a hit reaction or a death, so each swing meets its target anew.
	/// </summary>
	void Update()
	{
		bool attacking = IsInBaseState("OneShot");
		foreach (Weapon weapon in _weapons)
		{
			if (weapon is WeaponMelee && weapon.collider != null)
			{
				weapon.collider.enabled = attacking;
			}
		}
	}

	/// <summary>
	/// As it goes into play each weapon, named on the prefab by its WEAPON name, learns its owner,
	/// takes its damage, damage type and melee sounds from game data, and is attached at the marker
	/// it sits under; sabres reflect lasers.
	/// </summary>
	public void GoIntoPlay()
	{
		foreach (Weapon weapon in _weapons)
		{
			weapon._pCharacterOwner = this;
			weapon._pCharacterGameObjectHash = gameObject.GetHashCode();
			weapon._pWeapon = GameDefines.GetWeaponTypeFromName(weapon.name);

			Neuron data = null;
			if (weapon._pWeapon != WEAPON.INVALID_WEAPON && Facades<GameDataFacade>.Instance != null)
			{
				Facades<GameDataFacade>.Instance.LookUpWeaponTypeDataNeuron(weapon._pWeapon, out data);
			}
			if (data == null)
			{
				Debug.LogWarning("Character::GoIntoPlay - no game data for weapon " + weapon.name + " on " + name);
			}
			else
			{
				weapon._pDamage = data.tryGetChild(_cNodeName_Damage).Number;
				weapon._pDamageType = (DAMAGE_TYPE)System.Enum.Parse(typeof(DAMAGE_TYPE), data.tryGetChild(_cNodeName_DamageType).Text);
			}

			WeaponMelee melee = weapon as WeaponMelee;
			if (melee != null)
			{
				melee._pCanReflectLazers = (melee._pDamageType == DAMAGE_TYPE.SABER);
				if (data != null)
				{
					List<Neuron> sounds = Sounds(data, "impactSounds");
					melee.SetUpImpactSoundsFromData(ref sounds);
					sounds = Sounds(data, "sheatheSounds");
					melee.SetUpSheatheSoundsFromData(ref sounds);
					sounds = Sounds(data, "unsheatheSounds");
					melee.SetUpUnsheatheSoundsFromData(ref sounds);
					sounds = Sounds(data, "swingSounds");
					melee.SetUpSwingSoundsFromData(ref sounds);
				}
			}

			Transform marker = weapon.transform.parent;
			weapon.AttachWeaponToMarker(ref marker, 1f);
		}
	}

	private static List<Neuron> Sounds(Neuron data, string listName)
	{
		Neuron list = data.tryGetChild(listName);
		return list != null ? list.children : null;
	}

	/// <summary>
	/// Its weapons and its animation are reset as it goes back to the pool.
	/// </summary>
	public void ResetOnStopUse()
	{
		foreach (Weapon weapon in _weapons)
		{
			weapon.ResetOnStopUse();
		}
		if (_mecanimHandler != null)
		{
			_mecanimHandler.Reset();
		}
	}

	/// <summary>
	/// Feeds its motion, 0 to 1 of its speed at an angle from where it faces, to its animation and
	/// treads.
	/// </summary>
	public void SetMotion(float speed, float angle)
	{
		if (_mecanimHandler != null)
		{
			_mecanimHandler._pMotionSpeed = speed;
			_mecanimHandler._pMotionAngle = angle;
		}
		if (_treads != null)
		{
			_treads._pMotionSpeed = speed;
		}
	}

	/// <summary>
	/// Forgets the weapons the character holds, as it goes back to the pool.
	/// </summary>
	public void ClearWeaponsList()
	{
		_weapons.Clear();
	}
}
