using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The build points the player has seen are the level's checkpoints. When the player's squad is
/// lost, the player is taken to the latest checkpoint's build screen to rebuild it.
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
				Debug.Log("CheckpointMonitor::Update - squad lost, rebuilding at " + _checkpoints[i].name);
				_checkpoints[i].OnBuildPointClicked();
				return;
			}
		}
	}
}
