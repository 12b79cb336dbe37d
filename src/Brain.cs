using BrainsAndBehaviours;

/// <summary>
/// An actor's brain: the behaviour it runs of each BTYPE (USE_DEFAULT meaning its character's
/// default) and the path node group it follows once sent along one.
/// </summary>
public class Brain
{
	private BEHAVIOUR[] _behaviours = new BEHAVIOUR[(int)BTYPE.NUM_BTYPE];
	private PathNodeGroup _pathNodeGroup = null;
	private int _requestedMelee = 0;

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

	public void VogonConstructorScriptEnter(ref PathNodeGroup group)
	{
		_pathNodeGroup = group;
	}

	/// <summary>
	/// The melee attack last asked for: 0 for none, else its number (the rancor's second is its
	/// roar). No attack behaviour in this code asks for one yet.
	/// </summary>
	public int getRequestedMelee()
	{
		return _requestedMelee;
	}
}
