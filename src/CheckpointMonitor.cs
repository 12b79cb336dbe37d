using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The build points the player has seen are the level's checkpoints. When the player's squad is
/// lost, the player is taken to the latest checkpoint's build screen to rebuild it, or fails the
/// mission when the currency buys nothing there.
/// </summary>
public class CheckpointMonitor
{
	private static CheckpointMonitor _instance = null;

	private List<BuildPoint> _checkpoints = new List<BuildPoint>();

	public static CheckpointMonitor _pInstance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CheckpointMonitor();
			}
			return _instance;
		}
	}

	public void AddCheckpointBuildPoint(BuildPoint buildPoint)
	{
		if (!_checkpoints.Contains(buildPoint))
		{
			_checkpoints.Add(buildPoint);
		}
	}

	public void RemoveCheckpointBuildPoint(BuildPoint buildPoint)
	{
		_checkpoints.Remove(buildPoint);
	}

	public void ClearCheckpointList()
	{
		_checkpoints.Clear();
	}

	/// <summary>
	/// Called every frame by the ScriptCoreController.
	/// </summary>
	public void Update()
	{
		if (!GlobalInGameData._pIsInLevel || GlobalInGameData._pInBuildPoint || GlobalInGameData._pBuildScreenActive)
		{
			return;
		}
		if (GlobalInGameData._pActiveCamera == null || SquadPlayer._pInstance._pNumMembers > 0)
		{
			return;
		}
		for (int i = _checkpoints.Count - 1; i >= 0; --i)
		{
			if (_checkpoints[i] != null && !_checkpoints[i]._pEnemyOwned && _checkpoints[i]._pEnabled)
			{
				if (_checkpoints[i].GetInflatedCost(_checkpoints[i].GetLowestCost()) > GlobalInGameData._pCurrency)
				{
					// A failed mission stops the player moving until the level is finished.
					if (GlobalInGameData._pCanMove)
					{
						Debug.Log("CheckpointMonitor::Update - squad lost with nothing affordable at " + _checkpoints[i].name);
						TutorialSystem.Instance.ChangeState(TutorialSystem.STATE.MISSION_FAILED);
					}
					return;
				}
				Debug.Log("CheckpointMonitor::Update - squad lost, rebuilding at " + _checkpoints[i].name);
				_checkpoints[i].OnBuildPointClicked();
				return;
			}
		}
	}
}
