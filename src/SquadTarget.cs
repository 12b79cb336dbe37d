/// <summary>
/// Tracks one targeted actor and how many squad members are aiming at it; `Reset` clears it to an
/// invalid id.
/// </summary>
internal class SquadTarget
{
	internal int _idActor;
	internal int _numTargeters;
	internal Actor _targetActor;
	
	internal SquadTarget()
	{
		Reset();
	}
	
	internal void Reset()
	{
		_idActor = GlobalDefines.GameDefines._cInvalidId;
		_numTargeters = 0;
		_targetActor = null;
	}
	
	internal void IncrementNumTargeters()
	{
		++_numTargeters;
	}
	
	internal void DecrementNumTargeters()
	{
		// Floors at zero, so extra decrements cannot make the count negative.
		if (_numTargeters > 0)
		{
			--_numTargeters;
		}
	}
}
