/// <summary>
/// Results screen after a mini mission, showing rank, rank title and XP progress, with flow buttons
/// that depend on where the screen was opened from. When the previous location is Pause or
/// Pause_MOBILE, it shows the in-game button set and the handlers return to Game. Otherwise it
/// shows the normal set and restarts the menu music, and the handlers go to the main menu, loading
/// or mini-mission selection. SetGuiElements runs on each arrival and uses the same icon, tint,
/// border and XP bar logic as the briefing screen, plus rank and title labels.
/// </summary>
public class ScreenControllerMiniGameResults : ScreenController
{
    public GUIEd_Object _xpBar_Ed;
    public GUIEd_Object _currentRankBorder_Ed;
    public GUIEd_Object _rankTitleLbl_Ed;
    public GUIEd_Object _rankLbl_Ed;
    private GUIObject _xpBar;
    private GUIObject _currentRankBorder;
    private GUIObject _rankTitleLbl;
    private GUIObject _rankLbl;
    /// <summary>
    /// Defaults are sized to _cRankMax, giving one editor slot per rank.
    /// </summary>
    public GUIEd_Object[] _rankIcons_Ed = new GUIEd_Object[GlobalDefines.GameDefines._cRankMax];
    private GUIObject[] _rankIcons;
    public GUIEd_Object[] _rankTints_Ed = new GUIEd_Object[GlobalDefines.GameDefines._cRankMax];
    private GUIObject[] _rankTints;
    public GUIEd_Object flowButtonsNormal;
    public GUIEd_Object flowButtonsDuringGameplay;
    /// <summary>
    /// The same tables as the briefing screen: bar width and border offset per rank, indexed by
    /// rank minus one.
    /// </summary>
    private readonly float[] _xpBarWidths = { 0.079f, 0.170f, 0.259f, 0.349f, 0.437f, 0.527f, 0.617f, 0.709f, 0.783f };
    private readonly float[] _boarderPos = { 0.095f, 0.185f, 0.275f, 0.365f, 0.454f, 0.542f, 0.632f, 0.723f, 0.814f };
    /// <summary>
    /// Text ids for the rank title, chosen by whether a rank was gained this mission.
    /// </summary>
    private const string _cTextId_NewRankAwarded = "NEW_RANK_TITLE";
    private const string _cTextId_CurrentRank = "RANK_TITLE";
    protected override void OnInitialiseInherited()
    {

    }

    protected override void OnScreenActivatedInherited()
    {
        // Both pause location names count as coming from gameplay, the same test the button
        // handlers use.
        if (Facades<FlowFacade>.Instance.PreviousLocation == "Pause" || Facades<FlowFacade>.Instance.PreviousLocation == "Pause_MOBILE")
        {
            flowButtonsNormal.gameObject.SetActive(false);
            flowButtonsDuringGameplay.gameObject.SetActive(true);
        }
        else
        {
            flowButtonsNormal.gameObject.SetActive(true);
            flowButtonsDuringGameplay.gameObject.SetActive(false);
            // Menu music restarts only outside the pause path.
            GlobalInGameData.restartMenuMusic();
        }
    }

    protected override void OnScreenDeactivatedInherited()
    {

    }

    protected override void OnLocationChangeInherited(string[] info)
    {
        SetGuiElements();
    }

    protected override void OnUpdateInherited()
    {

    }

    private void SetGuiElements()
    {

        if (_rankLbl != null)
        {
            // Rank is clamped to 1.._cRankMax here, but only when _rankLbl exists;
            // without it the lookups below use the unclamped rank.
            if (GlobalInGameData._pRankPlayerCurrent <= 0)
            {
                GlobalInGameData._pRankPlayerCurrent = 1;
            }
            else if (GlobalInGameData._pRankPlayerCurrent > GlobalDefines.GameDefines._cRankMax)
            {
                GlobalInGameData._pRankPlayerCurrent = GlobalDefines.GameDefines._cRankMax;
            }

            // Rank text ids are looked up 0-based, so rank 1 reads entry 0; a stored rank of 0 is
            // first raised to 1 and therefore also reads entry 0.
            _rankLbl.guiText = GlobalDefines.GameDefines._cRankTextIdNames[GlobalInGameData._pRankPlayerCurrent - 1];
        }
        if (_rankTitleLbl != null && _rankTitleLbl_Ed != null)
        {
            // A new rank clears the override root; otherwise the title is looked up under the
            // mini-mission-select override. It is set on the editor object before
            // onChange("textid") is called below.
            _rankTitleLbl_Ed._pOverrideLocalisationRoot = GlobalInGameData._pNewRankThisMission ? null : GlobalDefines.GameDefines._cLocalisationOverride_MiniMissionSelect;
            _rankTitleLbl.guiText = GlobalInGameData._pNewRankThisMission ? _cTextId_NewRankAwarded : _cTextId_CurrentRank;
            _rankTitleLbl.onChange("textid");
        }

        // The same 0-based index as above; icons at or below it are shown, and tints above it.
        int currentx = GlobalInGameData._pRankPlayerCurrent - 1;

        if (_rankIcons != null)
        {
            for (int i = 0; i < _rankIcons.Length; i++)
            {
                if (_rankIcons[i] == null)
                {
                    continue;
                }
                _rankIcons[i].active = i <= currentx;
            }
        }
        if (_rankTints != null)
        {
            for (int i = 0; i < _rankTints.Length; i++)
            {
                if (_rankTints[i] == null)
                {
                    continue;
                }
                _rankTints[i].active = i > currentx;
            }
        }
        if (_currentRankBorder != null)
        {
            _currentRankBorder.bounds.xoffset = _boarderPos[currentx];
            _currentRankBorder.onChange("bounds");
        }


        // The top rank uses the last width. Below it the bar interpolates; for example, rank 2
        // with 3 of 12 kills gives 0.170 + (0.259 - 0.170) * 0.25 = 0.19225.
        float scale = _xpBarWidths[8];
        if (GlobalInGameData._pRankPlayerCurrent != GlobalDefines.GameDefines._cRankMax)
        {
            float percent = 0.0f;
            // Zero kills or a zero target leave percent at 0, so the bar sits at the rank's base
            // width and no division by zero occurs.
            if (GlobalInGameData._pRankEnemiesKilled != 0 && GlobalInGameData._pRankEnemiesToKill != 0)
            {
                percent = (float)GlobalInGameData._pRankEnemiesKilled / GlobalInGameData._pRankEnemiesToKill;
            }
            scale = _xpBarWidths[currentx] + (_xpBarWidths[currentx + 1] - _xpBarWidths[currentx]) * percent;
        }
        if (_xpBar != null)
        {
            _xpBar.bounds.width = scale;
            _xpBar.onChange("bounds");
        }
    }

    protected override void OnFindGuiObjects()
    {
        // Cleared first so that a missing editor object leaves the label null rather than holding
        // an earlier lookup.
        _rankLbl = null;
        if (_rankLbl_Ed != null)
        {
            // The override root is set before the lookup, so it is already in place when the
            // object is resolved.
            _rankLbl_Ed._pOverrideLocalisationRoot = GlobalDefines.GameDefines._cLocalisationOverride_PlayerRank;
            FindSingleGuiObject(ref _rankLbl_Ed, ref _rankLbl);
        }
        FindSingleGuiObject(ref _xpBar_Ed, ref _xpBar);
        FindSingleGuiObject(ref _currentRankBorder_Ed, ref _currentRankBorder);
        FindSingleGuiObject(ref _rankTitleLbl_Ed, ref _rankTitleLbl);
        // Rebuilt on every call; null or empty editor arrays give null runtime arrays, which
        // SetGuiElements skips.
        if (_rankIcons_Ed == null || _rankIcons_Ed.Length <= 0)
        {
            _rankIcons = null;
        }
        else
        {
            _rankIcons = new GUIObject[_rankIcons_Ed.Length];
            for (int i = 0; i < _rankIcons_Ed.Length; i++)
            {
                FindSingleGuiObject(ref _rankIcons_Ed[i], ref _rankIcons[i]);
            }
        }
        if (_rankTints_Ed == null || _rankTints_Ed.Length <= 0)
        {
            _rankTints = null;
        }
        else
        {
            _rankTints = new GUIObject[_rankTints_Ed.Length];
            for (int i = 0; i < _rankTints_Ed.Length; i++)
            {
                FindSingleGuiObject(ref _rankTints_Ed[i], ref _rankTints[i]);
            }
        }
    }

    public void OnMainMenuPressed()
    {
        if (Facades<FlowFacade>.Instance.PreviousLocation == "Pause"
            || Facades<FlowFacade>.Instance.PreviousLocation == "Pause_MOBILE")
        {
            FollowLink("Game", true);  //if we have come from pause we dont want to go to main menu we will go back to game instead
        }
        else
        {
            FollowLink("MainMenu", true);
        }
    }

    public void OnReplayPressed()
    {
        if (Facades<FlowFacade>.Instance.PreviousLocation == "Pause"
            || Facades<FlowFacade>.Instance.PreviousLocation == "Pause_MOBILE")
        {
            FollowLink("Game", true);  //if we have come from pause we dont want to replay we will go back to game instead
        }
        else
        {
            FollowLink("Loading", true);
        }
    }

    public void OnSkipPressed()
    {
        if (Facades<FlowFacade>.Instance.PreviousLocation == "Pause"
            || Facades<FlowFacade>.Instance.PreviousLocation == "Pause_MOBILE")
        {
            FollowLink("Game", true);  //if we have come from pause we dont want to go to next screen we will go back to game instead
        }
    }

    public void OnNextPressed()
    {
        if (Facades<FlowFacade>.Instance.PreviousLocation == "Pause"
            || Facades<FlowFacade>.Instance.PreviousLocation == "Pause_MOBILE")
        {
            FollowLink("Game", true);  //if we have come from pause we dont need rank up screen we will go back to game instead
        }
        else
        {
            FollowLink("MiniMissionSelect", true);
        }
    }
}
