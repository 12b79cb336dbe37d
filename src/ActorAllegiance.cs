using GlobalDefines;

/// <summary>
/// The player's side, and which squad an actor of a side uses: the player's side is in the player
/// squad, the other side in the AI squad, neutral actors in neither.
/// </summary>
public static class ActorAllegiance
{
	private static ALLEGIANCE _playerAllegiance = ALLEGIANCE.JEDI;

	public static ALLEGIANCE _pPlayerAllegiance
	{
		get { return _playerAllegiance; }
		set { _playerAllegiance = value; }
	}

	private static ALLEGIANCE Resolve(ALLEGIANCE allegiance)
	{
		return allegiance == ALLEGIANCE.USE_DEFAULT ? _playerAllegiance : allegiance;
	}

	public static bool IsUsingPlayerSquad(ALLEGIANCE allegiance)
	{
		return Resolve(allegiance) == _playerAllegiance;
	}

	public static bool IsUsingAiSquad(ALLEGIANCE allegiance)
	{
		allegiance = Resolve(allegiance);
		return allegiance != _playerAllegiance && (allegiance == ALLEGIANCE.JEDI || allegiance == ALLEGIANCE.SITH);
	}

	/// <summary>
	/// Jedi and Sith are enemies of each other; neutral actors are nobody's enemy.
	/// </summary>
	public static bool IsEnemy(ALLEGIANCE a, ALLEGIANCE b)
	{
		a = Resolve(a);
		b = Resolve(b);
		return a != b && a != ALLEGIANCE.NEUTRAL && b != ALLEGIANCE.NEUTRAL;
	}
}
