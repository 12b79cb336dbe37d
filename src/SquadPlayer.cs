using GlobalDefines;
using UnityEngine;

/// <summary>
/// The player's squad: actors of the player's side are its members, actors of the other side its
/// targets. Created lazily with new, like the AI squad.
/// </summary>
public class SquadPlayer : SquadBase
{
	static SquadPlayer _instance = null;

	private Actor _dummyActor;

	public static SquadPlayer _pInstance
	{
		get
		{
			if (_instance == null)
				_instance = new SquadPlayer();

			return _instance;
		}
	}

	private SquadPlayer()
	{
		_pMaxTargetersPerTarget = GameDefines._cSquadMaxTargetersPlayer;
	}

	#region Squad Rules

	public override bool CanMemberBeAddedToThisSquad(ALLEGIANCE allegiance)
	{
		return ActorAllegiance.IsUsingPlayerSquad(allegiance);
	}

	public override bool CanTargetBeAddedToThisSquad(ALLEGIANCE allegiance)
	{
		return ActorAllegiance.IsUsingAiSquad(allegiance);
	}

	protected override bool IsValidTarget(int targetIdActor)
	{
		if (!Actor.FindActor(targetIdActor, ref _dummyActor))
			return false;

		return _dummyActor._pIsAlive && ActorAllegiance.IsUsingAiSquad(_dummyActor._pAllegiance);
	}

	protected override void OnNumMembersChanged(int change)
	{
	}

	#endregion

	#region Queries

	/// <summary>
	/// The centre of the members, or zero with none.
	/// </summary>
	public Vector3 _pPosition
	{
		get
		{
			if (_members.Count == 0)
				return Vector3.zero;

			Vector3 sum = Vector3.zero;
			foreach (SquadMember member in _members)
			{
				sum += member._memberActor.transform.position;
			}
			return sum / _members.Count;
		}
	}

	/// <summary>
	/// The squad holds one group at a time: its first member's.
	/// </summary>
	public GROUP _pMemberGroup
	{
		get { return GetFirstSquadMemberGroup(); }
	}

	public GROUP GetFirstSquadMemberGroup()
	{
		if (_members.Count == 0)
			return GROUP.INVALID_GROUP;

		return _members[0]._memberActor._pCharacter._pGroup;
	}

	/// <summary>
	/// The id of the member nearest the position, other than excludeId, or -1 with none.
	/// </summary>
	public int GetNearestSquadMember(ref Vector3 position, int excludeId)
	{
		int nearestId = GameDefines._cInvalidId;
		float nearestSqr = float.MaxValue;
		foreach (SquadMember member in _members)
		{
			if (member._idActorMember == excludeId)
				continue;

			float sqr = (member._memberActor.transform.position - position).sqrMagnitude;
			if (sqr < nearestSqr)
			{
				nearestSqr = sqr;
				nearestId = member._idActorMember;
			}
		}
		return nearestId;
	}

	public CHARACTER[] GetCharacterList()
	{
		CHARACTER[] list = new CHARACTER[_members.Count];
		for (int i = 0; i < _members.Count; ++i)
		{
			list[i] = _members[i]._memberActor._pCharacterType;
		}
		return list;
	}

	public int GetNumMembersOfCharacterType(CHARACTER type)
	{
		int count = 0;
		foreach (SquadMember member in _members)
		{
			if (member._memberActor._pCharacterType == type)
				++count;
		}
		return count;
	}

	/// <summary>
	/// The id of the first member of the type, or -1 with none.
	/// </summary>
	public int GetMemberOfCharacterType(CHARACTER type)
	{
		foreach (SquadMember member in _members)
		{
			if (member._memberActor._pCharacterType == type)
				return member._idActorMember;
		}
		return GameDefines._cInvalidId;
	}

	public void RestoreAllMemberHealth()
	{
		foreach (SquadMember member in _members)
		{
			member._memberActor.RestoreHealth();
		}
	}

	#endregion

	/// <summary>
	/// In the editor, a line from each member to what it aims at.
	/// </summary>
	public void OnDrawGizmos()
	{
		foreach (SquadMember member in _members)
		{
			if (member._pHasTarget)
				Gizmos.DrawLine(member._memberActor.transform.position, member._memberActor._pTargetPos);
		}
	}
}
