/// <summary>
/// Record of one squad member: its actor id, the id and score of its current target, and when
/// targeting began. Construction resets it to invalid ids.
/// </summary>
internal class SquadMember
{
	internal bool _waitingToKick;
	internal int _idActorMember;
	internal int _idActorTarget;
	internal float _targetScore;
	internal float _targetingStartTime;
	internal Actor _memberActor;
	
	internal SquadMember()
	{
		Reset();
	}
	
	internal bool _pHasTarget
	{
		get
		{
			// A target counts as set whenever its id differs from the invalid id.
			return (_idActorTarget != GlobalDefines.GameDefines._cInvalidId);
		}
	}
	
	internal void Reset()
	{
		_idActorMember = GlobalDefines.GameDefines._cInvalidId;
		_idActorTarget = GlobalDefines.GameDefines._cInvalidId;
		_targetScore = 0.0f;
		// -1 marks that targeting has not started.
		_targetingStartTime = -1f;
		_memberActor = null;
	}
}
