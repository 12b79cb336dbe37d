using System.Collections.Generic;
using GlobalDefines;
using UnityEngine;

/// <summary>
/// A unit in play: an actor object from the ActorPool holding a character from the CharacterPool,
/// with a side, health and a brain. Each creation gives a new id, which is what squads, SquadPlayer's
/// queries and the ActorPool know it by; a freed actor's id is -1. While alive its brain acts each
/// frame; once dead it plays its death and is then freed, dropping its studs.
/// </summary>
public class Actor : MonoBehaviour
{
	#region Private Data

	private static int _nextIdActor = 0;
	private static List<Actor> _actors = new List<Actor>();

	private int _idActor = GameDefines._cInvalidId;
	private CHARACTER _characterType = CHARACTER.INVALID_CHARACTER;
	private ALLEGIANCE _allegiance = ALLEGIANCE.NEUTRAL;
	private Character _character;
	private Brain _brain;
	private SpawnController _spawner;
	private int _spawnPoint;
	private bool _isAlive;
	private float _health;
	private float _damageReduction;
	private Vector3 _targetPos;
	private Vector3 _spawnPosition;
	private PickupSpawner _studs;

	#endregion

	#region Properties

	public int _pIdActor { get { return _idActor; } }
	public bool _pIsAlive { get { return _isAlive; } }
	public Character _pCharacter { get { return _character; } }
	public CHARACTER _pCharacterType { get { return _characterType; } }
	public ALLEGIANCE _pAllegiance { get { return _allegiance; } }
	public Brain _pBrain { get { return _brain; } }

	/// <summary>
	/// Where the actor aims: its squad keeps this on the position of its target.
	/// </summary>
	public Vector3 _pTargetPos
	{
		get { return _targetPos; }
		set { _targetPos = value; }
	}

	/// <summary>
	/// Where the actor came into play.
	/// </summary>
	public Vector3 _pSpawnPosition
	{
		get { return _spawnPosition; }
	}

	/// <summary>
	/// The share of all damage taken that is ignored, from 0 to 1.
	/// </summary>
	public float _pDamageReduction
	{
		get { return _damageReduction; }
		set { _damageReduction = value; }
	}

	#endregion

	void Awake()
	{
		_studs = gameObject.AddComponent<PickupSpawner>();
		_studs.type = "Stud";
	}

	void Update()
	{
		if (_isAlive)
		{
			_brain.Update(this);
		}
		else if (_character != null && _character._pIsPlayingDeath && _character._pMecanimHandler.IsDeathAnimComplete())
		{
			Die();
		}
	}

	#region Create, Find & Free

	/// <summary>
	/// The actor takes the spawner's player side (the player's own when there is no spawner or it
	/// serves either side), the other side when forceOppositeAllegiance is set, or no side when
	/// neutralAllegiance is set. It joins the squads its side allows. Returns null when no character
	/// of the type can be had.
	/// </summary>
	public static Actor CreateActor(CHARACTER type, Vector3 position, Quaternion rotation, SpawnController spawner, int spawnPoint, bool neutralAllegiance, bool forceOppositeAllegiance)
	{
		int idActor = _nextIdActor++;

		Character character = null;
		CharacterPool._pInstance.GetCharacterOfType(type, idActor, ref character);
		if (character == null)
		{
			Debug.LogWarning("Actor::CreateActor - no character of type " + type);
			return null;
		}

		ALLEGIANCE allegiance = ActorAllegiance._pPlayerAllegiance;
		if (spawner != null && spawner.playerSideForThisSpawner != ALLEGIANCE.NEUTRAL)
			allegiance = spawner.playerSideForThisSpawner;
		if (forceOppositeAllegiance)
			allegiance = (allegiance == ALLEGIANCE.JEDI) ? ALLEGIANCE.SITH : ALLEGIANCE.JEDI;
		if (neutralAllegiance)
			allegiance = ALLEGIANCE.NEUTRAL;

		Actor actor = ActorPool._pInstance.GetActorOfType(GameDefines.GetClassTypeFromCharacterType(type));
		actor._idActor = idActor;
		actor._characterType = type;
		actor._allegiance = allegiance;
		actor._character = character;
		actor._brain = new Brain();
		actor._spawner = spawner;
		actor._spawnPoint = spawnPoint;
		actor._isAlive = true;
		actor._health = character.maxHealth;
		actor._damageReduction = 0f;
		actor._targetPos = position;
		actor._spawnPosition = position;
		actor.transform.position = position;
		actor.transform.rotation = rotation;

		character._pOwnerActor = actor;
		character._pAllegiance = allegiance;
		character._pGroup = GameDefines.GetGroupTypeFromCharacterType(type);
		character.transform.parent = actor.transform;
		character.transform.localPosition = Vector3.zero;
		character.transform.localRotation = Quaternion.identity;
		character.gameObject.SetActive(true);
		character.GoIntoPlay();

		GameDefines.SetLayerRecursively(actor.gameObject, GameDefines.GetLayerForAllegiance(allegiance));
		actor.gameObject.SetActive(true);

		_actors.Add(actor);
		SquadPlayer._pInstance.AddActor(actor);
		SquadAi._pInstance.AddActor(actor);
		return actor;
	}

	/// <summary>
	/// Sets foundActor to the actor in play with this id, or to null when there is none.
	/// </summary>
	public static bool FindActor(int idActor, ref Actor foundActor)
	{
		foreach (Actor actor in _actors)
		{
			if (actor != null && actor._idActor == idActor)
			{
				foundActor = actor;
				return true;
			}
		}
		foundActor = null;
		return false;
	}

	/// <summary>
	/// Frees every actor in play, as the level finishes; no spawner is told.
	/// </summary>
	public static void FreeAllActors()
	{
		foreach (Actor actor in _actors.ToArray())
		{
			actor.Free();
		}
	}

	/// <summary>
	/// The actor leaves the squads, its character goes back to the CharacterPool and its object
	/// back to the ActorPool.
	/// </summary>
	public void Free()
	{
		SquadPlayer._pInstance.RemoveActor(_idActor);
		SquadAi._pInstance.RemoveActor(_idActor);
		if (_character != null)
		{
			_character.ResetOnStopUse();
			_character._pOwnerActor = null;
		}
		CharacterPool._pInstance.FreeCharacterOfType(_characterType, _idActor);

		_actors.Remove(this);
		_isAlive = false;
		_idActor = GameDefines._cInvalidId;
		_character = null;
		_spawner = null;
		gameObject.SetActive(false);
	}

	#endregion

	#region Health

	/// <summary>
	/// Health drops by the damage less the _pDamageReduction share, and the character reacts to the
	/// hit. At zero the actor dies: in a bonus level an enemy of the player's side counts a kill, and
	/// its character plays its death, after which the actor dies.
	/// </summary>
	public void TakeDamage(float damage, DAMAGE_TYPE damageType, Vector3 point, Vector3 direction)
	{
		if (!_isAlive)
			return;

		_health -= damage * (1f - Mathf.Clamp01(_damageReduction));
		CharacterMecanimHandler handler = _character._pMecanimHandler;
		if (handler != null)
			handler.TriggerHitReaction();
		if (_health > 0f)
			return;

		_isAlive = false;
		_character.SetMotion(0f, 0f);
		if (GlobalInGameData._pIsMonitoringRank && ActorAllegiance.IsEnemy(_allegiance, ActorAllegiance._pPlayerAllegiance))
			GlobalInGameData._pRankMonitor.OnEnemyKilled();
		if (handler != null)
			handler.Die();
		else
			Die();
	}

	/// <summary>
	/// The character's studs drop where it fell, the actor is freed and its spawner is told through
	/// NotifyOfDeath.
	/// </summary>
	private void Die()
	{
		_studs.quantity = GameDefines.GetCharacterDropCountFromType(_characterType);
		_studs.Spawn();

		SpawnController spawner = _spawner;
		int spawnPoint = _spawnPoint;
		Free();
		if (spawner != null)
			spawner.NotifyOfDeath(spawnPoint);
	}

	public void RestoreHealth()
	{
		if (_isAlive)
			_health = _character.maxHealth;
	}

	/// <summary>
	/// A shot that reaches this actor is sent back when its character holds a melee weapon that can
	/// reflect lasers.
	/// </summary>
	public bool ShouldActorReflectAmmo(Ammo ammo)
	{
		foreach (Weapon weapon in _character._pWeapons)
		{
			WeaponMelee melee = weapon as WeaponMelee;
			if (melee != null && melee._pCanReflectLazers)
				return true;
		}
		return false;
	}

	#endregion
}
