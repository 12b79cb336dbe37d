using BrainsAndBehaviours;
using UnityEngine;

/// <summary>
/// An actor's brain: the behaviour it runs of each BTYPE (USE_DEFAULT meaning its character's
/// default) and the path node group it follows once sent along one. Each frame a living actor moves
/// by its MOVE behaviour and attacks its target by its ATTACK behaviour.
/// </summary>
public class Brain
{
	/// <summary>
	/// How near a point a unit going to it stops.
	/// </summary>
	private const float _cArrivalDistance = 1f;

	private BEHAVIOUR[] _behaviours = new BEHAVIOUR[(int)BTYPE.NUM_BTYPE];
	private PathNodeGroup _pathNodeGroup = null;
	private int _pathNode = 0;
	private int _requestedMelee = 0;
	private bool _isFiring = false;
	private float _nextShotTime = 0f;

	public Brain()
	{
		for (int i = 0; i < _behaviours.Length; ++i)
		{
			_behaviours[i] = BEHAVIOUR.USE_DEFAULT;
		}
	}

	public PathNodeGroup _pPathNodeGroup
	{
		get { return _pathNodeGroup; }
	}

	public BEHAVIOUR GetBehaviour(BTYPE type)
	{
		return _behaviours[(int)type];
	}

	/// <summary>
	/// The behaviour becomes the current one of its type; NO_CHANGE keeps the current one. Nothing
	/// here locks a behaviour, so forceChange (false from spawners) changes nothing.
	/// </summary>
	public void PushBehaviour(BEHAVIOUR behaviour, BTYPE type, bool forceChange)
	{
		if (behaviour == BEHAVIOUR.NO_CHANGE)
			return;

		_behaviours[(int)type] = behaviour;
	}

	/// <summary>
	/// The actor follows the group's nodes, its child objects, in order from the first.
	/// </summary>
	public void VogonConstructorScriptEnter(ref PathNodeGroup group)
	{
		_pathNodeGroup = group;
		_pathNode = 0;
	}

	/// <summary>
	/// The melee attack last asked for: 0 for none, else its number (the rancor's second is its
	/// roar).
	/// </summary>
	public int getRequestedMelee()
	{
		return _requestedMelee;
	}

	public void Update(Actor actor)
	{
		Character character = actor._pCharacter;
		WeaponMelee melee = null;
		bool hasRanged = false;
		foreach (Weapon weapon in character._pWeapons)
		{
			if (weapon is WeaponMelee)
				melee = (WeaponMelee)weapon;
			else if (weapon is WeaponRanged)
				hasRanged = true;
		}

		Actor target = SquadPlayer._pInstance.GetTargetOfMember(actor._pIdActor) ?? SquadAi._pInstance.GetTargetOfMember(actor._pIdActor);
		if (character._pMecanimHandler != null)
			character._pMecanimHandler.SetLookAt(target != null ? target.transform : null);

		Move(actor, character, target, melee != null, hasRanged);
		Attack(actor, character, target, melee != null, hasRanged);
	}

	#region Move

	/// <summary>
	/// A character with a melee weapon goes to its target, one with a ranged weapon within range of
	/// it, one with neither stays.
	/// </summary>
	private void Move(Actor actor, Character character, Actor target, bool hasMelee, bool hasRanged)
	{
		Vector3 destination = actor.transform.position;
		float stopWithin = _cArrivalDistance;
		switch (_behaviours[(int)BTYPE.MOVE])
		{
			case BEHAVIOUR.NONE:
				break;
			case BEHAVIOUR.MOVE_TO_TARGET:
				destination = actor._pTargetPos;
				break;
			case BEHAVIOUR.MOVE_WITHIN_RANGE:
				destination = actor._pTargetPos;
				stopWithin = character.range;
				break;
			case BEHAVIOUR.SEEK_PLAYER:
				if (SquadPlayer._pInstance._pNumMembers > 0)
					destination = SquadPlayer._pInstance._pPosition;
				break;
			case BEHAVIOUR.MOVE_WITHIN_RANGE_OF_SQUAD:
			case BEHAVIOUR.NEUTRAL_FOLLOW_SQUAD_IN_RANGE:
				if (SquadPlayer._pInstance._pNumMembers > 0)
					destination = SquadPlayer._pInstance._pPosition;
				stopWithin = character.range;
				break;
			case BEHAVIOUR.RETURN_HOME:
				destination = actor._pSpawnPosition;
				break;
			case BEHAVIOUR.VCS_AT_NODE_DEFAULT:
			case BEHAVIOUR.VCS_TRAVERS_LINK_DEFAULT:
			case BEHAVIOUR.VCS_TRAVERS_LINK_RANCOR_IN_PIT:
			case BEHAVIOUR.VCS_TRAVERS_LINK_WAIT_ON_THREAT:
				destination = NextPathNode(actor);
				break;
			default:
				if (hasMelee || hasRanged)
				{
					destination = actor._pTargetPos;
					stopWithin = hasMelee ? _cArrivalDistance : character.range;
				}
				break;
		}

		Vector3 offset = destination - actor.transform.position;
		offset.y = 0f;
		float distance = offset.magnitude;
		Vector3 facing = target != null ? target.transform.position - actor.transform.position : offset;
		facing.y = 0f;
		if (facing.sqrMagnitude > 0f)
			actor.transform.forward = facing;
		if (distance <= stopWithin)
		{
			character.SetMotion(0f, 0f);
			return;
		}

		Vector3 direction = offset / distance;
		actor.transform.position += direction * Mathf.Min(character.moveSpeed * Time.deltaTime, distance - stopWithin);
		Vector3 forward = actor.transform.forward;
		float angle = (Mathf.Atan2(direction.x, direction.z) - Mathf.Atan2(forward.x, forward.z)) * Mathf.Rad2Deg;
		character.SetMotion(1f, Mathf.Repeat(angle, 360f));
	}

	/// <summary>
	/// The node the actor is heading for; on reaching one it heads for the next, and it stays at
	/// the last. Without a group it stays where it is.
	/// </summary>
	private Vector3 NextPathNode(Actor actor)
	{
		if (_pathNodeGroup == null || _pathNodeGroup.transform.childCount == 0)
			return actor.transform.position;

		Transform nodes = _pathNodeGroup.transform;
		Vector3 node = nodes.GetChild(_pathNode).position;
		Vector3 offset = node - actor.transform.position;
		offset.y = 0f;
		if (offset.magnitude <= _cArrivalDistance && _pathNode < nodes.childCount - 1)
		{
			++_pathNode;
			node = nodes.GetChild(_pathNode).position;
		}
		return node;
	}

	#endregion

	#region Attack

	/// <summary>
	/// A character with a melee weapon attacks in melee, one with a ranged weapon fires, one with
	/// neither does not attack.
	/// </summary>
	private void Attack(Actor actor, Character character, Actor target, bool hasMelee, bool hasRanged)
	{
		BEHAVIOUR attack = _behaviours[(int)BTYPE.ATTACK];
		if (attack != BEHAVIOUR.NONE && attack != BEHAVIOUR.ATTACK_RANGED && attack != BEHAVIOUR.ATTACK_MELEE && attack != BEHAVIOUR.ATTACK_MELEE_RANCOR)
		{
			attack = hasMelee ? BEHAVIOUR.ATTACK_MELEE : (hasRanged ? BEHAVIOUR.ATTACK_RANGED : BEHAVIOUR.NONE);
		}

		Vector3 offset = actor._pTargetPos - actor.transform.position;
		offset.y = 0f;
		bool inRange = target != null && offset.magnitude <= character.range;

		Fire(actor, character, attack == BEHAVIOUR.ATTACK_RANGED && inRange);
		if (attack == BEHAVIOUR.ATTACK_MELEE || attack == BEHAVIOUR.ATTACK_MELEE_RANCOR)
		{
			Melee(character, attack == BEHAVIOUR.ATTACK_MELEE_RANCOR, inRange);
		}
	}

	/// <summary>
	/// While firing, the firing layer is up and every ranged weapon shoots at the target: on the
	/// animation's shot times where the character has them, else at its rate of fire.
	/// </summary>
	private void Fire(Actor actor, Character character, bool firing)
	{
		CharacterMecanimHandler handler = character._pMecanimHandler;
		if (handler != null)
			handler._pFireLayerWeight = firing ? 1f : 0f;
		if (!firing)
		{
			_isFiring = false;
			return;
		}

		if (!_isFiring)
		{
			_isFiring = true;
			if (handler != null)
				handler.StartTrackingFireTimes();
		}

		bool ready;
		if (handler != null && handler.UsesFiringAnimationSync())
		{
			ready = handler.IsAnimationReadyToFire();
		}
		else
		{
			ready = character._pRateOfFire > 0f && Time.time >= _nextShotTime;
			if (ready)
				_nextShotTime = Time.time + 1f / character._pRateOfFire;
		}
		if (!ready)
			return;

		foreach (Weapon weapon in character._pWeapons)
		{
			WeaponRanged ranged = weapon as WeaponRanged;
			if (ranged != null)
				ranged.Fire(actor._pTargetPos);
		}
	}

	/// <summary>
	/// Within reach, each attack that is not already asked for or playing is asked for as a one-shot and every
	/// melee weapon swings; the rancor asks for its two attacks in turn. Out of reach, the weapons
	/// are sheathed.
	/// </summary>
	private void Melee(Character character, bool rancor, bool inReach)
	{
		if (!inReach)
		{
			_requestedMelee = 0;
			foreach (Weapon weapon in character._pWeapons)
			{
				if (weapon is WeaponMelee)
					((WeaponMelee)weapon).Sheathe();
			}
			return;
		}
		CharacterMecanimHandler handler = character._pMecanimHandler;
		if (character._pAnimIsPlayingOneShot || (handler != null && handler.triggerOneShotAnimation != 0))
			return;

		_requestedMelee = (rancor && _requestedMelee == 1) ? 2 : 1;
		if (handler != null)
			handler.TriggerOneShot(_requestedMelee);
		foreach (Weapon weapon in character._pWeapons)
		{
			if (weapon is WeaponMelee)
				((WeaponMelee)weapon).Swing();
		}
	}

	#endregion
}
