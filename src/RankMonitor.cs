using System.Collections.Generic;
using GlobalDefines;
using UnityEngine;

/// <summary>
/// Placed in bonus levels, named by GameDefines._cNameRankMonitor: while one is present the player
/// earns rank instead of stars: each enemy of the player's side that dies counts a kill, and a full
/// count of kills raises the rank. The rank progress is saved to the rank target.
/// </summary>
public class RankMonitor : MonoBehaviour
{
	private const string _cKeyRank = "rank";
	private const string _cKeyKilled = "enemiesKilled";
	private const string _cKeyToKill = "enemiesToKill";

	/// <summary>
	/// A bonus level starts with no new rank yet.
	/// </summary>
	void Awake()
	{
		GlobalInGameData._pNewRankThisMission = false;
	}

	/// <summary>
	/// One kill more; when the kills reach the count to kill, the rank goes up by one (never past
	/// the last) and the count starts again.
	/// </summary>
	public void OnEnemyKilled()
	{
		++GlobalInGameData._pRankEnemiesKilled;
		if (GlobalInGameData._pRankEnemiesKilled < GlobalInGameData._pRankEnemiesToKill)
		{
			return;
		}
		GlobalInGameData._pRankEnemiesKilled = 0;
		if (GlobalInGameData._pRankPlayerCurrent < GameDefines._cRankMax)
		{
			++GlobalInGameData._pRankPlayerCurrent;
			GlobalInGameData._pNewRankThisMission = true;
		}
	}

	public static void LoadData()
	{
		Dictionary<string, string> data = Facades<SaveDataFacade>.Instance.Load(GameDefines._cSaveTarget_Rank);
		string value;
		if (data.TryGetValue(_cKeyRank, out value))
		{
			GlobalInGameData._pRankPlayerCurrent = int.Parse(value);
		}
		if (data.TryGetValue(_cKeyKilled, out value))
		{
			GlobalInGameData._pRankEnemiesKilled = int.Parse(value);
		}
		if (data.TryGetValue(_cKeyToKill, out value))
		{
			GlobalInGameData._pRankEnemiesToKill = int.Parse(value);
		}
	}

	public void SaveData()
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		data[_cKeyRank] = GlobalInGameData._pRankPlayerCurrent.ToString();
		data[_cKeyKilled] = GlobalInGameData._pRankEnemiesKilled.ToString();
		data[_cKeyToKill] = GlobalInGameData._pRankEnemiesToKill.ToString();
		Facades<SaveDataFacade>.Instance.Save(GameDefines._cSaveTarget_Rank, data);
	}
}
