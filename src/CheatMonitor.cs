/// <summary>
/// Keeps the cheats the player has entered. A cheat stays active until DisableAllCheats; a level
/// restart keeps them.
/// </summary>
public class CheatMonitor
{
	public enum CHEAT
	{
		UNLOCK_ALL = 0,
		DOUBLE_STUDS,
		DOUBLE_DAMAGE,

		NUM_CHEATS,
	}

	private const float _cCheatDamageMultiplier = 2f;

	private static CheatMonitor _instance = null;
	private bool[] _activeCheats = new bool[(int)CHEAT.NUM_CHEATS];

	public static CheatMonitor _pInstance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CheatMonitor();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Called once a cheat code has been entered correctly.
	/// </summary>
	public void ActivateCheat(CHEAT cheat)
	{
		_activeCheats[(int)cheat] = true;
		UnityEngine.Debug.Log("CheatMonitor::ActivateCheat - " + cheat.ToString());
	}

	public bool HasCheatBeenActivated(CHEAT cheat)
	{
		return _activeCheats[(int)cheat];
	}

	public void DisableAllCheats()
	{
		for (int i = 0; i < _activeCheats.Length; ++i)
		{
			_activeCheats[i] = false;
		}
	}

	public float CheatDamageMultiplier()
	{
		return HasCheatBeenActivated(CHEAT.DOUBLE_DAMAGE) ? _cCheatDamageMultiplier : 1f;
	}
}
