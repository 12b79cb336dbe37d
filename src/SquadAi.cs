/*
 * Lazily created single AI-side squad. Its members are actors whose allegiance uses the AI squad,
 * and its targets are those using the player squad. `IsValidTarget` looks the actor up by id into
 * the reused `_dummyActor` field and accepts only living actors on the player squad. The private
 * constructor means `_pInstance` is the only way to get an instance.
 */
using UnityEngine;
using GlobalDefines;

public class SquadAi : SquadBase
{
	static SquadAi _instance = null;
	
	private Actor _dummyActor;
	
	public static SquadAi _pInstance 
	{
		get
		{
			if(_instance == null)
				_instance = new SquadAi();
			
			return _instance;
		}
	}
	
	private SquadAi()
	{
	}
	
	public override bool CanMemberBeAddedToThisSquad(ALLEGIANCE allegiance)
	{
		return ActorAllegiance.IsUsingAiSquad(allegiance);
	}
	
	public override bool CanTargetBeAddedToThisSquad(ALLEGIANCE allegiance)
	{
		return ActorAllegiance.IsUsingPlayerSquad(allegiance);
	}
	
	protected override bool IsValidTarget(int targetIdActor)
	{
		Actor.FindActor(targetIdActor, ref _dummyActor);
		// Make sure the unit is alive and is using the correct squad
		if (_dummyActor == null)
			return false;
	
		if (!_dummyActor._pIsAlive)
			return false;
	
		// Is using player squad
		if (ActorAllegiance.IsUsingPlayerSquad(_dummyActor._pAllegiance))
			return true;
		
		return false;
	}
	
	protected override void OnNumMembersChanged(int change)
	{
	}
}
