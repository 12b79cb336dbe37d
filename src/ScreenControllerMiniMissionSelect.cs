/*
 * Drives a bonus-mission select menu: it shows the player's rank, "coming soon" markers for two
 * planets, and a row of bonus mission buttons whose locked or unlocked look comes from saved level
 * data. OnFindGuiObjects resolves each editor-side GUIEd_Object into its runtime GUIObject and
 * records the GameObject names that identify each bonus button; until then the runtime fields stay
 * null and SetGuiElements skips them. Each arrival at the screen, and each user sign-in, redraws
 * through SetGuiElements, which also stores every button's _unlocked flag. A press is matched by
 * GameObject name against those flags, and a launchable mission is written to GlobalInGameData
 * before moving to the briefing.
 */
using System;
using UnityEngine;

public class ScreenControllerMiniMissionSelect : ScreenController
{
    public GUIEd_Object _currentRankLbl_Ed;
    public GUIEd_Object _comingSoonBonus4_Ed;
    public GUIEd_Object _comingSoonBonus5_Ed;

    /// <summary>
    /// Editor-assigned rank images, one per rank; OnFindGuiObjects sizes the runtime array to this
    /// array's actual length, not to _cRankMax.
    /// </summary>
    public GUIEd_Object[] _rankImagesCurrentEd = new GUIEd_Object[GlobalDefines.GameDefines._cRankMax];

    /// <summary>
    /// Bonus mission slots set up in the editor; null entries are skipped wherever the array is
    /// walked.
    /// </summary>
    public BonusMissionElement[] _bonusMissionBtns = new BonusMissionElement[5];

    //display only
    private GUIObject _currentRankLbl;
    private GUIObject _comingSoonBonus4;
    private GUIObject _comingSoonBonus5;

    /// <summary>
    /// Replaced in OnFindGuiObjects, and set to null there when the editor array is empty.
    /// </summary>
    private GUIObject[] _rankImagesCurrent = new GUIObject[GlobalDefines.GameDefines._cRankMax];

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

        // Redraws on every arrival, so rank and unlock states reflect the latest saved data.
        SetGuiElements();
    }
    //-----------------------------------------------------------------
    protected override void OnUpdateInherited()
    {
    }
    //-----------------------------------------------------------------
    protected override void OnBackPressed()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlayOneShotSoundGui("gu_back_01");
        }

        FollowLink("MainMenu", true);
    }
    //-----------------------------------------------------------------
    public void OnMissionPlayPressed(GUIEd_Object btnPressed)
    {
        // Nothing can match when no bonus slots are configured.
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
            // A press is matched by the pressed GameObject's name, which may be either the Jedi or
            // the Sith button name registered in OnFindGuiObjects.
            if (!btn._buttonGoNames.Contains(btnPressed.gameObject.name))
            {
                continue;
            }

            // The mission for the current planet is checked; one not offered on this platform
            // opens the bonus pop-up instead and leaves GlobalInGameData unchanged.
            if (!GlobalDefines.GameDefines.IsMissionAvailableOnPlatform(btn._missionToLaunch[GlobalInGameData._pCurrentPlanetIndex]))
            {
                OnPopUp(true);
                FollowLink("popUpBonus", false);
                return;
            }

            // The chosen mission and its level name are stored globally at once, before the
            // briefing screen is reached.
            GlobalInGameData._pCurrentMission = btn._missionToLaunch[GlobalInGameData._pCurrentPlanetIndex];
            GlobalInGameData._pLevelToLoad = GlobalDefines.GameDefines._cMissionLevelNames[(int)GlobalInGameData._pCurrentMission];

            foundIt = true;
            break;
        }

        // A press that matched no unlocked slot does nothing.
        if (foundIt)
        {
            FollowLink("MiniLevel_Brief", true);
        }
    }
    //-----------------------------------------------------------------
    public override void OnUserSignedIn()
    {
        base.OnUserSignedIn();
        // Redraws after sign-in so the unlock flags are read again from the game data facade.
        SetGuiElements(false);
    }
    //-----------------------------------------------------------------    
    private void SetGuiElements(bool justButtons = false)
    {
        if (_currentRankLbl != null)
        {
            // The stored rank is clamped into 1.._cRankMax and written back, so the 1-based rank
            // can index the 0-based text table; e.g. a rank of 0 becomes 1 and picks
            // _cRankTextIdNames[0].
            if (GlobalInGameData._pRankPlayerCurrent <= 0)
            {
                GlobalInGameData._pRankPlayerCurrent = 1;
            }
            else if (GlobalInGameData._pRankPlayerCurrent > GlobalDefines.GameDefines._cRankMax)
            {
                GlobalInGameData._pRankPlayerCurrent = GlobalDefines.GameDefines._cRankMax;
            }
            _currentRankLbl.guiText = GlobalDefines.GameDefines._cRankTextIdNames[GlobalInGameData._pRankPlayerCurrent - 1];
        }
        if (_comingSoonBonus4 != null)
        {
            // The coming-soon marker shows while the planet is not implemented.
            _comingSoonBonus4.active = !GlobalDefines.GameDefines.IsPlanetImplemented(GlobalDefines.PLANET.GEONOSIS);
        }
        if (_comingSoonBonus5 != null)
        {
            _comingSoonBonus5.active = !GlobalDefines.GameDefines.IsPlanetImplemented(GlobalDefines.PLANET.CORUSCANT2);
        }

        if (_rankImagesCurrent != null)
        {
            // index is incremented before the compare, so element i is shown only when i + 1
            // equals the rank; with rank 3 the third image (element 2) stays active and all others
            // are hidden.
            int index = 0;
            foreach (GUIObject ri in _rankImagesCurrent)
            {
                index++;
                if (ri == null)
                {
                    continue;
                }
                ri.active = (index == GlobalInGameData._pRankPlayerCurrent);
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

                // Unlock state is read for the slot-0 mission, whatever the current planet, into
                // the shared _globalDummyValue scratch value; when the read fails, _unlocked keeps
                // its earlier value.
                if (GlobalInGameData._pGameDataFacade.ManageLevelData(false, GameDataFacade.DATA_PARAM.DATA_START_LEVELS, ref GlobalDefines.GameDefines._globalDummyValue, btn._missionToLaunch[0], GlobalDefines.ALLEGIANCE.USE_DEFAULT))
                {
                    btn._unlocked = (GlobalDefines.GameDefines._globalDummyValue.getNumber() == 1);
                }

                if (btn._wholeButton != null)
                {
                    // The button is always shown but clickable only when unlocked; locked slots
                    // show the lock icon below instead.
                    btn._wholeButton.active = true;
                    btn._wholeButton.interactive = btn._unlocked;
                }
                if (btn._jediButton != null)
                {
                    // Only the variant matching the player's allegiance is shown, so the visible
                    // one is the name that reaches OnMissionPlayPressed.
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
                        // The letter label is filled only for unlocked missions.
                        btn._letterText.guiText = GlobalDefines.GameDefines.GetLetterIdentifierForMission(btn._missionToLaunch[0]);
                    }
                }
                if (btn._lockedIcon != null)
                {
                    btn._lockedIcon.active = !btn._unlocked;
                }
            }
        }
    }
    //-----------------------------------------------------------------
    protected override void OnFindGuiObjects()
    {
        // Cleared first so a missing editor object leaves the label null and SetGuiElements skips
        // it.
        _currentRankLbl = null;

        if (_currentRankLbl_Ed != null)
        {
            // The override is set on the editor object before FindSingleGuiObject resolves it.
            _currentRankLbl_Ed._pOverrideLocalisationRoot = GlobalDefines.GameDefines._cLocalisationOverride_PlayerRank;
            FindSingleGuiObject(ref _currentRankLbl_Ed, ref _currentRankLbl);
        }
        FindSingleGuiObject(ref _comingSoonBonus4_Ed, ref _comingSoonBonus4);
        FindSingleGuiObject(ref _comingSoonBonus5_Ed, ref _comingSoonBonus5);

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
                    // Both button names go into the same list, so a press on either variant finds
                    // this slot.
                    btn._buttonGoNames.Add(btn._jediButton_Ed.gameObject.name);
                }
                if (btn._sithButton_Ed != null)
                {//this is required because some bonus missions might only be in the sith campagin
                    btn._buttonGoNames.Add(btn._sithButton_Ed.gameObject.name);
                }
            }
        }

        // The runtime rank array is rebuilt index for index at the editor array's length, or left
        // null when there are no editor images.
        _rankImagesCurrent = null;
        if (_rankImagesCurrentEd != null && _rankImagesCurrentEd.Length > 0)
        {
            _rankImagesCurrent = new GUIObject[_rankImagesCurrentEd.Length];

            for (int i = 0; i < _rankImagesCurrentEd.Length; i++)
            {
                FindSingleGuiObject(ref _rankImagesCurrentEd[i], ref _rankImagesCurrent[i]);
            }
        }
    }
}
