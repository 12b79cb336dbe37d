/*
 * Main menu controller whose button handlers route to other screens through FollowLink, and most
 * of them do nothing while _pAllowButtonInput is false. On each arrival, SetGuiElements picks the
 * title text id from the player's allegiance. It also shows the continue and mini-mission buttons
 * only when their global flags are set. The continue handler turns the stored continue mission
 * into a loadable mission, saves it as the allegiance's last level and goes to the loading screen.
 * Editor-assigned objects are resolved to their runtime GUIObjects in OnFindGuiObjects.
 */
using UnityEngine;

public class ScreenControllerMainMenu : ScreenController
{
    public GUIEd_Object _continueBtn_Ed;
    public GUIEd_Object _miniMissionBtn_Ed;
    public GUIEd_Object _unlockCodeBtn_Ed;
    public GUIEd_Object _coolStuffBtn_Ed;
    public GUIEd_Object _achiBtn_Ed;
    public GUIEd_Object _titleString_Ed;
    private GUIObject _continueBtn;
    private GUIObject _miniMissionBtn;
    private GUIObject _unlockCodeBtn;
    private GUIObject _coolStuffBtn;
    private GUIObject _achiBtn;
    private GUIObject _titleString;


    /// <summary>
    /// Text ids assigned to the title object, not the displayed text itself.
    /// </summary>
    private const string jediTitle = "JEDITITLE";
    private const string sithTitle = "SITHTITLE";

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
        // Refreshed on every arrival because the flags it reads are changed by other screens; for
        // example, the loading screen sets _pHasPlayedAMission.
        SetGuiElements();
    }

    protected override void OnUpdateInherited()
    {

    }

    public void OnSelectSidePressed()
    {
        if(!_pAllowButtonInput)
        {
            return;
        }
        FollowLink("SelectSide", true);
    }

    public void OnEnterCodePressed()
    {
        if(!_pAllowButtonInput)
        {
            return;
        }
        FollowLink("EnterCode", true);
    }

    public void OnCoolStuffPressed()
    {
        if (!_pAllowButtonInput)
        {
            return;
        }
        FollowLink("popUpQuestion", true);
    }

    private void OnCoolStuffPressedCallback(bool online)
    {
        if (online)
        {
            FollowLink("popUpQuestion", true);
            return;
        }
        LocalisationFacade localisationFacade = Facades<LocalisationFacade>.Instance;
        if (localisationFacade == null)
        {
            return;
        }
        ExternalMessageHandler.Instance.userNotificationCallback_accept.callback = new UserNotificationCallback(ExternalMessageHandler.OnConnectRequestMessage);
        ExternalMessageHandler.Instance.userNotificationCallback_accept.name = localisationFacade.GetStringOrEmpty("DIALOG/OK");
        ExternalMessageHandler.Instance.userNotificationCallback_refuse.name = null;
        ExternalMessageHandler.Instance.ShowAlert(localisationFacade.GetStringOrEmpty("COOLSTUFF/BIOS_TITLE"), localisationFacade.GetStringOrEmpty("COOLSTUFF/HINT"));
    }

    public void OnAchievementsPressed()
    {
        if (!_pAllowButtonInput)
        {
            return;
        }
        FollowLink("Achievements", true);
    }

    public void OnMiniLevelPressed()
    {
        if (!_pAllowButtonInput)
        {
            return;
        }
        FollowLink("MiniMissionSelect", true);
    }

    public void OnContinueGamePressed()
    {
        if(!_pAllowButtonInput)
        {
            return;
        }
        int mis = GlobalInGameData._pContinueMission;
        // Values outside 0..MAIM_MISSION_LAST skip everything below, so the press then follows no
        // link.
        if (mis >= 0 && mis <= (int)GlobalDefines.MISSION.MAIM_MISSION_LAST)
        {
            GlobalDefines.MISSION mission = (GlobalDefines.MISSION)mis;
            // A mission on an unimplemented planet falls back to TATOOINE_4, and anything past
            // CORUSCANT2_4 is then capped to it. The mission loaded therefore always lies within
            // what these two checks allow.
            if (!GlobalDefines.GameDefines.IsPlanetImplemented(GlobalDefines.GameDefines.GetPlanetTypeFromMissionType(mission)))
            {
                mission = GlobalDefines.MISSION.TATOOINE_4;
            }
            if (mission > GlobalDefines.MISSION.CORUSCANT2_4)
            {
                mission = GlobalDefines.MISSION.CORUSCANT2_4;
            }
            // The planet is re-derived from the adjusted mission, and the level name is looked up
            // by its enum value, so both checks above must run first.
            GlobalInGameData._pCurrentPlanet = GlobalDefines.GameDefines.GetPlanetTypeFromMissionType(mission);
            GlobalInGameData._pCurrentMission = mission;
            GlobalInGameData._pLevelToLoad = GlobalDefines.GameDefines._cMissionLevelNames[(int)GlobalInGameData._pCurrentMission];
            if (GlobalInGameData._pGameDataFacade != null)
            {
                // Progress is stored per side: Jedi players write PLAYER_JEDI_LAST_LVL_ID, and any
                // other allegiance writes PLAYER_SITH_LAST_LVL_ID.
                GameDataFacade.DATA_PARAM param = ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI ? GameDataFacade.DATA_PARAM.PLAYER_JEDI_LAST_LVL_ID : GameDataFacade.DATA_PARAM.PLAYER_SITH_LAST_LVL_ID;
                GlobalDefines.GameDefines._globalDummyValue.setNumber((int)mission);
                GlobalInGameData._pGameDataFacade.ManageGameData(true, param, ref GlobalDefines.GameDefines._globalDummyValue);
                // Saved to the menu-data target, which is separate from the level-progress target
                // the loading screen saves.
                GlobalInGameData._pGameDataFacade.Save(GlobalDefines.GameDefines._cSaveTarget_MenuData);
            }
            // The link is followed even when no game data facade exists; only the save is skipped.
            FollowLink("Loading", true);
        }
    }

    public void OnPlayPressed()
    {
        if(!_pAllowButtonInput)
        {
            return;
        }
        FollowLink("PlanetSelect", true);
    }

    public void OnCreditsPressed()
    {
        FollowLink("Credits", true);
    }

    private void SetGuiElements(bool justButtons = false)
    {
        if (_titleString != null)
        {
            // The title is only touched if OnFindGuiObjects found its object; otherwise the
            // reference is null and skipped.
            _titleString.guiText = ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI ? jediTitle : sithTitle;
        }
        if(_continueBtn != null)
        {
            // The loading screen sets this flag when a mission starts, so the button stays hidden
            // until a mission has been loaded.
            _continueBtn.active = GlobalInGameData._pHasPlayedAMission;
        }
        if (_miniMissionBtn != null)
        {
            // Hidden unless bonus missions are flagged as unlocked.
            _miniMissionBtn.active = GlobalInGameData._pHasUnlockedBonusMissions;
        }
    }
    protected override void OnFindGuiObjects()
    {
        FindSingleGuiObject(ref _continueBtn_Ed, ref _continueBtn);
        FindSingleGuiObject(ref _miniMissionBtn_Ed, ref _miniMissionBtn);
        FindSingleGuiObject(ref _unlockCodeBtn_Ed, ref _unlockCodeBtn);
        FindSingleGuiObject(ref _coolStuffBtn_Ed, ref _coolStuffBtn);
        FindSingleGuiObject(ref _achiBtn_Ed, ref _achiBtn);
        FindSingleGuiObject(ref _titleString_Ed, ref _titleString);
    }
}
