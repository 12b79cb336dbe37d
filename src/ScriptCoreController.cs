using UnityEngine;

public class ScriptCoreController : MonoBehaviour
{
	public ScriptCoreController()
	{
	}

    public void Awake()
    {
        DontDestroyOnLoad( gameObject );
        
        gameObject.name = GlobalDefines.GameDefines._cNameScriptCoreController;

        Debug.Log("ScriptCoreController Created....................");

		// The player squad allows 15 targeters per target and the AI squad 4.
		SquadPlayer._pInstance._pMaxTargetersPerTarget = GlobalDefines.GameDefines._cSquadMaxTargetersPlayer;
		SquadAi._pInstance._pMaxTargetersPerTarget = GlobalDefines.GameDefines._cSquadMaxTargetersAi;
    }
    
    private void Start()
    {
        
    }
    
    private void OnDestroy()
    {
    }

    /// <summary>
    /// Metrics are sent with the current planet and mission, so those must be set before the level
    /// starts.
    /// </summary>
    public void OnLevelStart()
    {
		GlobalInGameData._pCanMove = true;
		GlobalInGameData._pIsInLevel = true;
		GlobalInGameData._pLevelStartTime = Time.time;
		SoundManager.Instance.StartMissionMusic(); //The music will vary on the current mission
		
		CheckpointMonitor._pInstance.ClearCheckpointList();
		
		Facades<TrackingFacade>.Instance.setMetricData( "planet", GlobalInGameData._pCurrentPlanet + "");
		Facades<TrackingFacade>.Instance.setMetricData( "mission", GlobalInGameData._pCurrentMission + "");
		Facades<TrackingFacade>.Instance.setMetricData( "missionLabel", "Mission - " + GlobalInGameData._pCurrentMission );
		Facades<TrackingFacade>.Instance.LogCustomMetric("StartMission");
		Facades<TrackingFacade>.Instance.LogCustomMetric("Start" + GlobalInGameData._pCurrentPlanet);
		Facades<TrackingFacade>.Instance.LogCustomMetric("StartAMission");
    }
    
	public void OnLevelFinish(bool _isLevelRestarting = false)
    {
		GlobalInGameData._pIsInLevel = false;
		
		// Get rid of the tutorial and achievement boxes so they don't block the menu if they were still active
		if (ScreenControllerHud.Instance != null)
		{
			ScreenControllerHud.Instance.HideTutorialBox();
			ScreenControllerHud.Instance.HideAchievementBox();
		}
		
		// Save the achievement data so it's there next time
        if (AchievementSystem.Instance != null)
        {
            AchievementSystem.Instance.SaveData();
        }
        
        // While rank monitoring is on, only rank data is saved, and stars, unlocks and progress
        // are skipped.
        if (GlobalInGameData._pIsMonitoringRank)
        {
            GlobalInGameData._pRankMonitor.SaveData();
        }
        else if (GlobalInGameData._pGameDataFacade != null)
		{
			string missionAllegianceString = ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI ? "Jedi" : "Sith";
			string planetNameString = GlobalDefines.GameDefines.GetPlanetNameFromType(GlobalInGameData._pCurrentPlanet);
			// Mission index 0 gives names from level1Star1Jedi to level1Star3Jedi; the count is
			// how many star stats are set.
			string achievementName = "level" + ((int)GlobalInGameData._pCurrentMission + 1) + "Star";
			int newStars = 0;
			for (int i = 0; i < GlobalDefines.GameDefines._cStarsPerLevel; ++i)
			{
				// Get the achievement name
				string missionStarAchievementString = achievementName + (i + 1) + missionAllegianceString;
				if (AchievementSystem.Instance.stats.GetStatBoolean(missionStarAchievementString))
				{
					newStars++;
				}
			}
			
			// The planet finished, before a new unlock moves the player on.
			GlobalDefines.PLANET finishedPlanet = GlobalInGameData._pCurrentPlanet;
			// Check for unlocking new planets
			bool wasPlanetUnlockedBefore = GlobalInGameData._pGameDataFacade.IsPlanetUnlocked(GlobalInGameData._pCurrentPlanet + 1, GlobalDefines.ALLEGIANCE.USE_DEFAULT);

			
			// Update the number of stars
            int currentStars = 0;
            if (GlobalInGameData._pGameDataFacade.ManageLevelData(false, GameDataFacade.DATA_PARAM.LVL_STARS, ref GlobalDefines.GameDefines._globalDummyValue, GlobalInGameData._pCurrentMission))
            {
                currentStars = (int)GlobalDefines.GameDefines._globalDummyValue.getNumber();
            }
			// Stars are only raised, never lowered by a worse run.
			if (currentStars < newStars)
			{
				GlobalDefines.GameDefines._globalDummyValue.setNumber(newStars);
				GlobalInGameData._pGameDataFacade.ManageLevelData(true, GameDataFacade.DATA_PARAM.LVL_STARS, ref GlobalDefines.GameDefines._globalDummyValue, GlobalInGameData._pCurrentMission);
			}
			
			// Check if new missions have been unlocked
			if (newStars > 0 && GlobalInGameData._pCurrentMission < GlobalDefines.MISSION.NUM_MISSIONS)
			{
				// No unlock or continue-mission change is made for this mission, but bonus levels
				// and saves still run.
				if (GlobalInGameData._pCurrentMission != GlobalDefines.MISSION.CORUSCANT2_4) // Jump over the unused mission
				{
					// Check if the missions on this planet are now unlocked
					if (GlobalDefines.GameDefines.IsLastMissionOnPlanet(GlobalInGameData._pCurrentMission))
					{
						GlobalDefines.GameDefines._globalDummyValue.setNumber(1);
						// Finishing a planet's last mission unlocks the start levels of the next
						// mission index.
						GlobalInGameData._pGameDataFacade.ManageLevelData(true, GameDataFacade.DATA_PARAM.DATA_START_LEVELS, ref GlobalDefines.GameDefines._globalDummyValue, (GlobalInGameData._pCurrentMission + 1));
					}
					
					// Check if a new planet has been unlocked
					GlobalInGameData._pJustUnlockedNewPlanet = GlobalInGameData._pGameDataFacade.IsPlanetUnlocked(GlobalInGameData._pCurrentPlanet + 1, GlobalDefines.ALLEGIANCE.USE_DEFAULT);

					// Call Planet Unlock tracking if planet was unlocked
					if (GlobalInGameData._pJustUnlockedNewPlanet && !wasPlanetUnlockedBefore)
                    {
                        Facades<TrackingFacade>.Instance.LogCustomMetric("Unlock" + GlobalInGameData._pCurrentPlanet);


                        // Move the player to the next planet's first mission
                        GlobalInGameData._pCurrentPlanet = GlobalInGameData._pCurrentPlanet + 1;

                        GlobalInGameData._pContinueMission = (int)GlobalDefines.GameDefines.GetFirstMissionOnPlanet(GlobalInGameData._pCurrentPlanet);                  
					}
					else
					{
						GlobalInGameData._pJustUnlockedNewPlanet = false;
						// Move the player to the next mission on the planet
						if (!GlobalDefines.GameDefines.IsLastMissionOnPlanet(GlobalInGameData._pCurrentMission))
						{
							GlobalInGameData._pContinueMission = (int)GlobalInGameData._pCurrentMission + 1;
						}
					}
				}



				// Check for bonus levels and save the update progress
				GlobalInGameData._pGameDataFacade.UnlockBonusLevelsForCurrentMission();
				GlobalInGameData._pGameDataFacade.Save( GlobalDefines.GameDefines._cSaveTarget_LevelProg );

                GlobalInGameData._pHasUnlockedAchievement = GlobalInGameData._pHasNewAchievments;

                GlobalInGameData._pGameDataFacade.Save(GlobalDefines.GameDefines._cSaveTarget_MenuData);
			}

            Facades<TrackingFacade>.Instance.LogCustomMetric("EndMission");
            Facades<TrackingFacade>.Instance.setMetricData("stars", newStars.ToString());
            Facades<TrackingFacade>.Instance.LogCustomMetric("Complete" + finishedPlanet);
		}

        if (!_isLevelRestarting && !GlobalInGameData._pIsMonitoringRank)
        {
            CheatMonitor._pInstance.DisableAllCheats();
        }
        
        if (Facades<UserAccountFacade>.Instance.isSignedIn)
        {
            //Save the stuff we need after the level...
            Facades<UserAccountFacade>.Instance.SaveState();
            
        }
        
        if (TutorialSystem.Instance != null)
        {
            TutorialSystem.Instance.ChangeState(TutorialSystem.STATE.UNSET);
        }
        
        // Squads are cleared before actors are freed, and the camera is destroyed last.
        SquadPlayer._pInstance.ClearAllMembers(true);
        SquadAi._pInstance.ClearAllMembers(true);

        Actor.FreeAllActors();
		
		//Destroy main camera at this point to avoid all sorts of nasty issues in Unity and the menu
		if (GlobalInGameData._pActiveCamera != null)
		{
			Destroy (GlobalInGameData._pActiveCamera.gameObject);
		}
    }
    
    private void Update()
    {
        SquadPlayer._pInstance.Update();
        SquadAi._pInstance.Update();
        
        CheckpointMonitor._pInstance.Update();
    }
    
    private void FixedUpdate()
    {
        SquadPlayer._pInstance.FixedUpdate();
        SquadAi._pInstance.FixedUpdate();
    }

    private void OnDrawGizmos()
    {
        SquadPlayer._pInstance.OnDrawGizmos();
    }
}
