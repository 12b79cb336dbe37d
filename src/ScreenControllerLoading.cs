/*
 * Loading screen that, on arrival, unfreezes the game, stops the music and records level progress
 * before the level loads. For any mission before CORUSCANT2_4 it writes the value 1 for the
 * following mission under DATA_START_LEVELS. It then marks that a mission has been played and
 * saves the level-progress target.
 */
using UnityEngine;

public class ScreenControllerLoading : ScreenController
{
    public GUIEd_Object loadBar;
    // Use this for initialization
    protected override void OnInitialiseInherited()
    {

    }

    protected override void OnScreenActivatedInherited()
    {

    }

    protected override void OnScreenDeactivatedInherited()
    {

    }

    protected override void OnLocationChangeInherited(string[] info)
    {
        FreezeGame(false);
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.StopMusic();
        }

        if (GlobalInGameData._pCurrentMission < GlobalDefines.MISSION.CORUSCANT2_4)
        {
            // _globalDummyValue is a shared scratch value, so it is set immediately before being
            // passed by reference.
            GlobalDefines.GameDefines._globalDummyValue.setNumber(1.0f);
            GlobalInGameData._pGameDataFacade.ManageLevelData(true, GameDataFacade.DATA_PARAM.DATA_START_LEVELS, ref GlobalDefines.GameDefines._globalDummyValue, GlobalInGameData._pCurrentMission + 1, GlobalDefines.ALLEGIANCE.USE_DEFAULT);
        }
        // The main menu reads this flag to decide whether its continue button is visible.
        GlobalInGameData._pHasPlayedAMission = true;
        GlobalInGameData._pGameDataFacade.Save(GlobalDefines.GameDefines._cSaveTarget_LevelProg);
    }

    protected override void OnUpdateInherited()
    {
        if(!CheckFlag(SCREENFLAG.IsVisible))
        {
            return;
        }
    }

    protected override void OnFindGuiObjects()
    {

    }

    public void OnShow()
    {
    }

    public void OnHide()
    {

    }
}
