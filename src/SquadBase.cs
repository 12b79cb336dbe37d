using System.Collections.Generic;
using GlobalDefines;
using UnityEngine;

/// <summary>
/// A squad: members of one side, each holding a target from the other side. Actors join as members
/// or targets when they are created, as the squad's side rules allow, and leave when they are
/// freed. Update keeps every member on a valid target, no target taken by more than
/// _pMaxTargetersPerTarget members.
/// </summary>
public abstract class SquadBase
{
	#region Private Data

	internal List<SquadMember> _members = new List<SquadMember>();
	internal List<SquadTarget> _targets = new List<SquadTarget>();
	private int _maxTargetersPerTarget = GameDefines._cSquadMaxTargetersAi;
	private int _lastNumMembers = 0;

	#endregion

	#region Properties

	public int _pNumMembers
	{
		get { return _members.Count; }
	}

	public int _pMaxTargetersPerTarget
	{
		get { return _maxTargetersPerTarget; }
		set { _maxTargetersPerTarget = value; }
	}

	#endregion

	#region Squad Rules

	public abstract bool CanMemberBeAddedToThisSquad(ALLEGIANCE allegiance);

	public abstract bool CanTargetBeAddedToThisSquad(ALLEGIANCE allegiance);

	protected abstract bool IsValidTarget(int targetIdActor);

	protected abstract void OnNumMembersChanged(int change);

	#endregion

	#region Members & Targets

	public void AddActor(Actor actor)
	{
		if (CanMemberBeAddedToThisSquad(actor._pAllegiance))
		{
			SquadMember member = new SquadMember();
			member._idActorMember = actor._pIdActor;
			member._memberActor = actor;
			_members.Add(member);
		}

		if (CanTargetBeAddedToThisSquad(actor._pAllegiance))
		{
			SquadTarget target = new SquadTarget();
			target._idActor = actor._pIdActor;
			target._targetActor = actor;
			_targets.Add(target);
		}
	}

	public void RemoveActor(int idActor)
	{
		for (int i = _members.Count - 1; i >= 0; --i)
		{
			if (_members[i]._idActorMember == idActor)
			{
				RemoveMemberAt(i);
			}
		}

		for (int i = _targets.Count - 1; i >= 0; --i)
		{
			if (_targets[i]._idActor == idActor)
			{
				RemoveTargetAt(i);
			}
		}
	}

	/// <summary>
	/// With clearTargets the targets go too; otherwise they stay, with no targeters.
	/// </summary>
	public void ClearAllMembers(bool clearTargets)
	{
		for (int i = _members.Count - 1; i >= 0; --i)
		{
			RemoveMemberAt(i);
		}

		if (clearTargets)
		{
			foreach (SquadTarget target in _targets)
			{
				target.Reset();
			}
			_targets.Clear();
		}
	}

	private void RemoveMemberAt(int index)
	{
		SquadMember member = _members[index];
		SquadTarget target = FindTarget(member._idActorTarget);
		if (target != null)
			target.DecrementNumTargeters();

		member.Reset();
		_members.RemoveAt(index);
	}

	private void RemoveTargetAt(int index)
	{
		SquadTarget target = _targets[index];
		foreach (SquadMember member in _members)
		{
			if (member._idActorTarget == target._idActor)
			{
				member._idActorTarget = GameDefines._cInvalidId;
				member._targetScore = 0f;
				member._targetingStartTime = -1f;
			}
		}

		target.Reset();
		_targets.RemoveAt(index);
	}

	/// <summary>
	/// The actor the member aims at, or null when it is no member or has no target.
	/// </summary>
	public Actor GetTargetOfMember(int idActorMember)
	{
		foreach (SquadMember member in _members)
		{
			if (member._idActorMember == idActorMember)
			{
				SquadTarget target = FindTarget(member._idActorTarget);
				return target != null ? target._targetActor : null;
			}
		}
		return null;
	}

	private SquadTarget FindTarget(int idActor)
	{
		if (idActor == GameDefines._cInvalidId)
			return null;

		foreach (SquadTarget target in _targets)
		{
			if (target._idActor == idActor)
				return target;
		}
		return null;
	}

	#endregion

	#region Updates

	/// <summary>
	/// Drops the targets that are no longer valid, gives every member without a target the nearest
	/// one with room for another targeter, and reports a change in the number of members.
	/// </summary>
	public void Update()
	{
		for (int i = _targets.Count - 1; i >= 0; --i)
		{
			if (!IsValidTarget(_targets[i]._idActor))
			{
				RemoveTargetAt(i);
			}
		}

		foreach (SquadMember member in _members)
		{
			if (!member._pHasTarget)
			{
				ChooseTarget(member);
			}
		}

		if (_members.Count != _lastNumMembers)
		{
			int change = _members.Count - _lastNumMembers;
			_lastNumMembers = _members.Count;
			OnNumMembersChanged(change);
		}
	}

	/// <summary>
	/// Keeps each member's score and aim on where its target is now.
	/// </summary>
	public void FixedUpdate()
	{
		foreach (SquadMember member in _members)
		{
			SquadTarget target = FindTarget(member._idActorTarget);
			if (target == null)
				continue;

			member._targetScore = (target._targetActor.transform.position - member._memberActor.transform.position).sqrMagnitude;
			member._memberActor._pTargetPos = target._targetActor.transform.position;
		}
	}

	private void ChooseTarget(SquadMember member)
	{
		SquadTarget best = null;
		float bestScore = float.MaxValue;
		foreach (SquadTarget target in _targets)
		{
			if (target._numTargeters >= _maxTargetersPerTarget)
				continue;

			float score = (target._targetActor.transform.position - member._memberActor.transform.position).sqrMagnitude;
			if (score < bestScore)
			{
				best = target;
				bestScore = score;
			}
		}

		if (best == null)
			return;

		best.IncrementNumTargeters();
		member._idActorTarget = best._idActor;
		member._targetScore = bestScore;
		member._targetingStartTime = Time.time;
		member._memberActor._pTargetPos = best._targetActor.transform.position;
	}

	#endregion
}
