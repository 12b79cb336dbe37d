/*
 * Runs the campaign mission select one planet at a time: it shows the planet name and completion,
 * campaign mission buttons with locks, stars and planet images, and bonus mission buttons, all
 * driven by saved level data. The left and right arrows step _currentPlanetIndex through unlocked
 * planets and redraw through SetGuiElements, which also sets each button's _unlocked flag that the
 * press handlers check. A press only records the chosen mission in _missionSelected and moves on;
 * OnScreenLeave then commits planet, mission and level name to GlobalInGameData and saves the
 * last-played level for the player's allegiance. An editor-only combat arena button bypasses this
 * and sets the level name directly.
 */
using System;
using UnityEngine;

public class ScreenControllerMissionSelect : ScreenController
{
    public GUIEd_Object _planetNameLbl_Ed;
    public GUIEd_Object _percentTxt_Ed;
    public GUIEd_Object _combatArenaButton_Ed;

    public GUIEd_Object _leftButton_Ed;
    public GUIEd_Object _rightButton_Ed;

    /// <summary>
    /// Campaign mission slots; each holds one mission per planet, picked by the current planet
    /// index.
    /// </summary>
    public MissionElement[] _missionBtns = new MissionElement[4];

    /// <summary>
    /// Bonus slots, drawn like the campaign slots but matched by their Jedi or Sith button name.
    /// </summary>
    public BonusMissionElement[] _bonusMissionBtns = new BonusMissionElement[2];

    //display only
    private GUIObject _planetNameLbl;
    private GUIObject _percentTxt;
    private GUIObject _combatArenaButton;

    private GUIObject _leftButton;
    private GUIObject _rightButton;

    //logic only
    private int _currentPlanetIndex;		// Current planet we are on
    private int _missionSelected;			// Current mission we've picked
    /// <summary>
    /// Set only by the editor-only arena button and checked first in OnScreenLeave.
    /// </summary>
    private bool _combatArenaRequested;

    /// <summary>
    /// Holds whether Tatooine is reported unlocked; it decides whether the planet arrows are shown.
    /// </summary>
    private bool _moreThanOnePlanetUnlocked;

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
        GlobalInGameData.restartMenuMusic();
        // An arena request from an earlier visit must not carry over into this one.
        _combatArenaRequested = false;
        // No mission is picked yet on this visit.
        _missionSelected = -1;
        // Starts from the globally stored planet, which OnScreenLeave writes back when the screen
        // is left.
        _currentPlanetIndex = GlobalInGameData._pCurrentPlanetIndex;
        SetGuiElements();
    }
    //-----------------------------------------------------------------
    protected override void OnUpdateInherited()
    {
    }
    //-----------------------------------------------------------------
    public void OnCombatArenaPressed()
    {
        // The combat arena is reachable only inside the editor; in a build the press is ignored,
        // and SetGuiElements hides the button as well.
        if (!Application.isEditor)
        {
            return;
        }

        _combatArenaRequested = true;

        FollowLink("Loading", true);
    }
    //-----------------------------------------------------------------
    public void OnMissionPlayPressed(GUIEd_Object btnPressed)
    {
        if (_missionBtns == null || _missionBtns.Length <= 0)
        {
            return;
        }
        bool foundIt = false;
        foreach (MissionElement btn in _missionBtns)
        {
            if (btn == null)
            {
                continue;
            }
            if (!btn._unlocked)
            {
                continue;
            }
            // Campaign buttons are matched by the single whole-button name stored in
            // OnFindGuiObjects; a slot without an editor button holds _cInvalidString instead.
            if (btn._buttonGoName != btnPressed.gameObject.name)
            {
                continue;
            }
            // Only the mission number is kept here; the globals are updated later in
            // OnScreenLeave.
            _missionSelected = (int)btn._missionToLaunch[_currentPlanetIndex];
            foundIt = true;
            break;
        }

        if (foundIt)
        {
            // Campaign missions go to the briefing, whereas bonus missions below go straight to
            // loading.
            FollowLink("GameBrief", true);
        }
    }
    //-----------------------------------------------------------------
    public void OnBonusMissionPlayPressed(GUIEd_Object btnPressed)
    {
        if (_bonusMissionBtns == null || _bonusMissionBtns.Length <= 0)
        {
            return;
        }
        bool foundIt = false;
        foreach (BonusMissionElement btn in _bonusMissionBtns)
        {
            if (btn == null)
            {
                continue;
            }
            if (!btn._unlocked)
            {
                continue;
            }
            if (!btn._buttonGoNames.Contains(btnPressed.gameObject.name))
            {
                continue;
            }

            // A bonus mission not offered on this platform opens the pop-up and leaves
            // _missionSelected untouched.
            if (!GlobalDefines.GameDefines.IsMissionAvailableOnPlatform(btn._missionToLaunch[_currentPlanetIndex]))
            {
                OnPopUp(true);
                FollowLink("popUpBonus", false);
                return;
            }

            _missionSelected = (int)btn._missionToLaunch[_currentPlanetIndex];
            foundIt = true;
            break;
        }

        if (foundIt)
        {
            FollowLink("Loading", true);
        }
    }
    //-----------------------------------------------------------------
    public void OnRightPressed()
    {
        bool planetUnlocked = false;
        // Steps forward one planet at a time, wrapping from NUM_PLANETS - 1 to 0, until
        // IsPlanetUnlocked reports true, so locked planets are skipped; e.g. with planets 0 and 2
        // unlocked, a right press from 0 tries 1 and stops on 2.
        while (!planetUnlocked)
        {
            _currentPlanetIndex++;
            if (_currentPlanetIndex >= (int)GlobalDefines.PLANET.NUM_PLANETS)
            {
                _currentPlanetIndex = 0;
            }
            planetUnlocked = GlobalInGameData._pGameDataFacade.IsPlanetUnlocked((GlobalDefines.PLANET)_currentPlanetIndex, GlobalDefines.ALLEGIANCE.USE_DEFAULT);
        }
        
        SetGuiElements();
    }
    //-----------------------------------------------------------------    
    public void OnLeftPressed()
    {
        bool planetUnlocked = false;
        while (!planetUnlocked)
        {
            _currentPlanetIndex--;
            if (_currentPlanetIndex < 0)
            {
                // Stepping left below 0 wraps to index 3; e.g. from 0 with planets 0 and 3
                // unlocked, one press lands on 3.
                _currentPlanetIndex = 3;
            }
            planetUnlocked = GlobalInGameData._pGameDataFacade.IsPlanetUnlocked((GlobalDefines.PLANET)_currentPlanetIndex, GlobalDefines.ALLEGIANCE.USE_DEFAULT);
        }
        SetGuiElements();
    }
    //-----------------------------------------------------------------
    protected override void OnScreenLeave()
    {
        base.OnScreenLeave();

        // An arena request takes priority: only the level name is set, and the planet, mission and
        // save are left alone.
        if (_combatArenaRequested)
        {
            GlobalInGameData._pLevelToLoad = "CombatArena";
            return;
        }

        // The planet the player browsed to is kept even when no mission was picked.
        GlobalInGameData._pCurrentPlanetIndex = _currentPlanetIndex;
        // Leaving without a pick (back) keeps the current mission and the saved last level.
        if (_missionSelected < 0)
        {
            return;
        }
        GlobalInGameData._pCurrentMission = (GlobalDefines.MISSION)_missionSelected;
        // The level to load is looked up by mission number in _cMissionLevelNames.
        GlobalInGameData._pLevelToLoad = GlobalDefines.GameDefines._cMissionLevelNames[(int)GlobalInGameData._pCurrentMission];

        if (GlobalInGameData._pGameDataFacade != null)
        {
            // The last-level id goes under the Jedi key for Jedi players and under the Sith key
            // for any other allegiance.
            GameDataFacade.DATA_PARAM param = (ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI ? GameDataFacade.DATA_PARAM.PLAYER_JEDI_LAST_LVL_ID : GameDataFacade.DATA_PARAM.PLAYER_SITH_LAST_LVL_ID);
            // The shared scratch value carries the mission number into ManageGameData, whose true
            // first argument writes, unlike the false reads in SetGuiElements.
            GlobalDefines.GameDefines._globalDummyValue.setNumber(_missionSelected);
            GlobalInGameData._pGameDataFacade.ManageGameData(true, param, ref GlobalDefines.GameDefines._globalDummyValue);

            // The menu data is saved right after the write.
            GlobalInGameData._pGameDataFacade.Save(GlobalDefines.GameDefines._cSaveTarget_MenuData);
        }
    }
    //-----------------------------------------------------------------
    protected override void OnBackPressed()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlayOneShotSoundGui("gu_back_01");
        }

        // Back returns to the planet list; OnScreenLeave still stores the browsed planet.
        FollowLink("PlanetSelect", true);
    }
    //-----------------------------------------------------------------
    public override void OnUserSignedIn()
    {
        base.OnUserSignedIn();
        SetGuiElements(false);
    }
    //-----------------------------------------------------------------    
    private void SetGuiElements(bool justButtons = false)
    {
        if (_planetNameLbl != null)
        {
            _planetNameLbl.guiText = GlobalDefines.GameDefines.GetPlanetNameFromType((GlobalDefines.PLANET)_currentPlanetIndex);
        }
        if (_percentTxt != null && GlobalInGameData._pGameDataFacade != null)
        {
            // Completion is shown as a number with a trailing percent sign, e.g. 40 becomes "40%".
            _percentTxt.guiText = GlobalInGameData._pGameDataFacade.WorkOutPlanetCompletion((GlobalDefines.PLANET)_currentPlanetIndex, GlobalDefines.ALLEGIANCE.USE_DEFAULT).ToString() + "%";
        }
        if (_combatArenaButton != null)
        {
            // Matches the editor-only check in OnCombatArenaPressed.
            _combatArenaButton.active = Application.isEditor;
        }

        _moreThanOnePlanetUnlocked = GlobalInGameData._pGameDataFacade.IsPlanetUnlocked(GlobalDefines.PLANET.TATOOINE, GlobalDefines.ALLEGIANCE.USE_DEFAULT);

        if (_leftButton != null)
        {
            _leftButton.active = _moreThanOnePlanetUnlocked;
        }
        if (_rightButton != null)
        {
            _rightButton.active = _moreThanOnePlanetUnlocked;
        }

        if (_bonusMissionBtns != null)
        {
            foreach (BonusMissionElement btn in _bonusMissionBtns)
            {
                if (btn == null)
                {
                    continue;
                }
                // A slot with NO_MISSION on this planet is hidden and skipped; its _unlocked flag
                // is left as it was.
                if (btn._missionToLaunch[_currentPlanetIndex] == GlobalDefines.MISSION.NO_MISSION)
                {
                    if (btn._wholeButton != null)
                    {
                        btn._wholeButton.active = false;
                    }
                    continue;
                }

                // Unlock state for this planet's mission is read into the shared scratch value;
                // when the read fails, _unlocked keeps its earlier value.
                if (GlobalInGameData._pGameDataFacade.ManageLevelData(false, GameDataFacade.DATA_PARAM.DATA_START_LEVELS, ref GlobalDefines.GameDefines._globalDummyValue, btn._missionToLaunch[_currentPlanetIndex], GlobalDefines.ALLEGIANCE.USE_DEFAULT))
                {
                    btn._unlocked = (GlobalDefines.GameDefines._globalDummyValue.getNumber() == 1);
                }

                if (btn._wholeButton != null)
                {
                    btn._wholeButton.active = true;
                    // Visible on every planet that has a mission, but clickable only when
                    // unlocked.
                    btn._wholeButton.interactive = btn._unlocked;
                }
                if (btn._jediButton != null)
                {
                    // Only the button variant for the player's allegiance is shown.
                    btn._jediButton.active = (ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI);
                }
                if (btn._sithButton != null)
                {
                    btn._sithButton.active = (ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.SITH);
                }
                if (btn._letterText != null)
                {
                    btn._letterText.active = btn._unlocked;
                    if (btn._unlocked)
                    {
                        btn._letterText.guiText = GlobalDefines.GameDefines.GetLetterIdentifierForMission(btn._missionToLaunch[_currentPlanetIndex]);
                    }
                }
                if (btn._lockedIcon != null)
                {
                    btn._lockedIcon.active = !btn._unlocked;
                }
            }
        }


        if (_missionBtns != null)
        {
            foreach (MissionElement btn in _missionBtns)
            {
                if (btn == null)
                {
                    continue;
                }
                if (btn._missionToLaunch[_currentPlanetIndex] == GlobalDefines.MISSION.NO_MISSION)
                {
                    if (btn._wholeButton != null)
                    {
                        btn._wholeButton.active = false;
                    }
                    continue;
                }

                // Same unlock read as the bonus slots, for this planet's campaign mission.
                if (GlobalInGameData._pGameDataFacade.ManageLevelData(false, GameDataFacade.DATA_PARAM.DATA_START_LEVELS, ref GlobalDefines.GameDefines._globalDummyValue, btn._missionToLaunch[_currentPlanetIndex], GlobalDefines.ALLEGIANCE.USE_DEFAULT))
                {
                    btn._unlocked = (GlobalDefines.GameDefines._globalDummyValue.getNumber() == 1);
                }

                if (btn._wholeButton != null)
                {
                    btn._wholeButton.active = true;
                    btn._wholeButton.interactive = btn._unlocked;
                }
                if (btn._locked != null)
                {
                    btn._locked.active = !btn._unlocked;
                }

                if (btn._stars != null && btn._stars.Length > 0)
                {
                    int numStars = 0;
                    // numStars stays 0 when the read fails, so every star is hidden; with 2 stars
                    // earned and three icons, icons 0 and 1 show and icon 2 is hidden.
                    if (GlobalInGameData._pGameDataFacade.ManageLevelData(false, GameDataFacade.DATA_PARAM.LVL_STARS, ref GlobalDefines.GameDefines._globalDummyValue, btn._missionToLaunch[_currentPlanetIndex], GlobalDefines.ALLEGIANCE.USE_DEFAULT))
                    {
                        numStars = (int)GlobalDefines.GameDefines._globalDummyValue.getNumber();
                    }
                    for (int i = 0; i < btn._stars.Length; i++)
                    {
                        if (btn._stars[i] == null)
                        {
                            continue;
                        }
                        btn._stars[i].active = (i < numStars);
                    }
                }

                if (btn._images != null && btn._images.Length > 0)
                {
                    for (int i = 0; i < btn._images.Length; i++)
                    {
                        if (btn._images[i] == null)
                        {
                            continue;
                        }
                        // Only the image for the current planet is shown, e.g. planet index 1
                        // shows _images[1].
                        btn._images[i].active = (i == _currentPlanetIndex);
                    }
                }
            }
        }
    }
    //-----------------------------------------------------------------
    protected override void OnFindGuiObjects()
    {
        // Cleared first so a missing editor object leaves the label null and SetGuiElements skips
        // it.
        _planetNameLbl = null;

        if (_planetNameLbl_Ed != null)
        {
            // The override is set on the editor object before FindSingleGuiObject resolves it.
            _planetNameLbl_Ed._pOverrideLocalisationRoot = GlobalDefines.GameDefines._cLocalisationOverride_Achievements;
            FindSingleGuiObject(ref _planetNameLbl_Ed, ref _planetNameLbl);
        }

        FindSingleGuiObject(ref _percentTxt_Ed, ref _percentTxt);
        FindSingleGuiObject(ref _combatArenaButton_Ed, ref _combatArenaButton);
        FindSingleGuiObject(ref _leftButton_Ed, ref _leftButton);
        FindSingleGuiObject(ref _rightButton_Ed, ref _rightButton);

        if (_missionBtns != null)
        {
            foreach (MissionElement btn in _missionBtns)
            {
                if (btn == null)
                {
                    continue;
                }
                FindSingleGuiObject(ref btn._wholeButton_Ed, ref btn._wholeButton);
                FindSingleGuiObject(ref btn._locked_Ed, ref btn._locked);
                if (btn._stars_Ed != null && btn._stars_Ed.Length > 0)
                {
                    // The runtime star array mirrors the editor array's length; null editor
                    // entries leave null slots, which SetGuiElements skips.
                    btn._stars = new GUIObject[btn._stars_Ed.Length];
                    for (int i = 0; i < btn._stars_Ed.Length; i++)
                    {
                        if (btn._stars_Ed[i] == null)
                        {
                            continue;
                        }
                        FindSingleGuiObject(ref btn._stars_Ed[i],ref btn._stars[i]);
                    }
                }
                else
                {
                    // Without editor stars the runtime array is null, and SetGuiElements skips the
                    // star pass.
                    btn._stars = null;
                }
                if (btn._images_Ed != null && btn._images_Ed.Length > 0)
                {
                    // Images are resolved the same way as the stars, index for index.
                    btn._images = new GUIObject[btn._images_Ed.Length];
                    for (int i = 0; i < btn._images_Ed.Length; i++)
                    {
                        if (btn._images_Ed[i] == null)
                        {
                            continue;
                        }
                        FindSingleGuiObject(ref btn._images_Ed[i], ref btn._images[i]);
                    }
                }
                else
                {
                    btn._images = null;
                }
                // This name is what OnMissionPlayPressed compares with the pressed GameObject.
                btn._buttonGoName = (btn._wholeButton_Ed != null) ? btn._wholeButton_Ed.gameObject.name : GlobalDefines.GameDefines._cInvalidString;
            }
        }
        if (_bonusMissionBtns != null)
        {
            foreach (BonusMissionElement btn in _bonusMissionBtns)
            {
                if (btn == null)
                {
                    continue;
                }
                FindSingleGuiObject(ref btn._wholeButton_Ed, ref btn._wholeButton);
                FindSingleGuiObject(ref btn._jediButton_Ed, ref btn._jediButton);
                FindSingleGuiObject(ref btn._sithButton_Ed, ref btn._sithButton);
                FindSingleGuiObject(ref btn._lockedIcon_Ed, ref btn._lockedIcon);
                FindSingleGuiObject(ref btn._letterText_Ed, ref btn._letterText);

                if (btn._jediButton_Ed != null)
                {//this is required because some bonus missions might only be in the jedi campagin
                    btn._buttonGoNames.Add(btn._jediButton_Ed.gameObject.name);
                }
                if (btn._sithButton_Ed != null)
                {//this is required because some bonus missions might only be in the sith campagin
                    btn._buttonGoNames.Add(btn._sithButton_Ed.gameObject.name);
                }
            }
        }
    }
    //-----------------------------------------------------------------
    #region //CLASSES
    // There are three ways we can tie the different buttons to different images and objectives:
    // (1) Hard-wire into 8 different button, images and objective types, e.g. 1A, 1B, 2A, 2B, 3A, 3B, 4A, 4B
    // (2) Individual values that are entered in Unity and associated via arrays, e.g. 1A = 1, 1B = 2, 2A = 3, 2B = 4, 3A = 5, 3B = 6, etc.
    // (3) Tie to the mission array numbers, e.g. 1A = 1, 1B = 2, 2A = 8, 2B = 9, 3A = 10, 3B = 11, etc.
    // (1) is pointless, it's even more hard-wired than (2) with more work!
    // (2) is the most flexible, it's easy to change around the order in Unity, RE: potential upgrade to the game or campaign flow reorganisation
    // (3) is tempting, but limiting should new levels be added. If new levels are added between then the structure falls down
    // Therefore, we're going to use (2) and have a variable of type missions for each mission button in this menu ...
    [Serializable]
    public class MissionElement
    {
        /// <summary>
        /// One mission per planet, indexed by planet; NO_MISSION hides the slot on that planet.
        /// </summary>
        public GlobalDefines.MISSION[] _missionToLaunch = new GlobalDefines.MISSION[(int)GlobalDefines.PLANET.NUM_PLANETS];

        public GUIEd_Object _wholeButton_Ed;                		// Associated with space for the whole mission button, e.g. "Right of Button Group"
        public GUIEd_Object _locked_Ed;                     		// GameObject for the level locked icon, e.g. "Locked Icon"
        public GUIEd_Object[] _stars_Ed = new GUIEd_Object[GlobalDefines.GameDefines._cStarsPerLevel];     // GameObjects for the star ratings projected onto the buttons
        public GUIEd_Object[] _images_Ed = new GUIEd_Object[(int)GlobalDefines.PLANET.NUM_PLANETS];    	// GameObjects for the images next to each button

        /// <summary>
        /// Set by SetGuiElements from saved data and checked before a press is accepted.
        /// </summary>
        internal bool _unlocked;
        internal string _buttonGoName;

        internal GUIObject _wholeButton;
        internal GUIObject _locked;
        internal GUIObject[] _stars;
        internal GUIObject[] _images;
    }
    #endregion
}
