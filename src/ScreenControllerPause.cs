/*
 * Pauses play while this screen is shown by zeroing Time.timeScale on arrival, and routes the
 * pause menu's actions. Quit and replay first look up the core controller by GameObject name and
 * end the level through it, then follow a link; _pIsMonitoringRank decides which menus quit and
 * help lead to.
 */
using UnityEngine;

public class ScreenControllerPause : ScreenController
{
    /// <summary>
    /// Normal speed until OnLocationChangeInherited records the real value.
    /// </summary>
    private float _originalTimeScale = 1.0f;

    //-----------------------------------------------------------------
    protected override void OnInitialiseInherited()
    {
    }
    //-----------------------------------------------------------------
    protected override void OnScreenActivatedInherited()
    {
    }
    //-----------------------------------------------------------------
    protected override void OnScreenDeactivatedInherited()
    {
    }
    //-----------------------------------------------------------------
    protected override void OnLocationChangeInherited(string[] info)
    {
        // The scale in force when play was paused is captured before it is zeroed.
        _originalTimeScale = Time.timeScale;
        Time.timeScale = 0.0f;
    }
    //-----------------------------------------------------------------
    protected override void OnUpdateInherited()
    {
    }
    //-----------------------------------------------------------------
    protected override void OnFindGuiObjects()
    {
    }
    //-----------------------------------------------------------------
    private void OnQuit()
    {
        // If the core controller or its component is missing, the level is not finished but the
        // menu still navigates away.
        GameObject coreController = GameObject.Find(GlobalDefines.GameDefines._cNameScriptCoreController);
        if (coreController != null)
        {
            ScriptCoreController gameLoop = coreController.GetComponent<ScriptCoreController>();
            if (gameLoop != null)
            {
                // false is passed on quit, true on replay below.
                gameLoop.OnLevelFinish(false);
            }
        }
        // Ranked mini missions return to the bonus mission menu, other missions to the campaign
        // mission select.
        if (GlobalInGameData._pIsMonitoringRank)
        {
            FollowLink("MiniMissionSelect", true);
        }
        else
        {
            FollowLink("MissionSelect", true);
        }
    }
    //-----------------------------------------------------------------
    protected override void OnHelpPressed()
    {
        // Help opens the mini mission result screen for ranked runs and the mission briefing
        // otherwise.
        if (GlobalInGameData._pIsMonitoringRank)
        {
            FollowLink("MiniLevel_Result", true);
        }
        else
        {
            FollowLink("GameBrief", true);
        }
    }
    //-----------------------------------------------------------------
    private void OnReplay()
    {
        GameObject coreController = GameObject.Find(GlobalDefines.GameDefines._cNameScriptCoreController);
        if (coreController != null)
        {
            ScriptCoreController gameLoop = coreController.GetComponent<ScriptCoreController>();
            if (gameLoop != null)
            {
                gameLoop.OnLevelFinish(true);
            }
        }
        // Replay always goes to loading, whatever the mission type.
        FollowLink("Loading", true);
    }
    //-----------------------------------------------------------------
}
