/*
 * Briefing screen for a mini mission that shows the player's rank and XP progress. SetGuiElements
 * runs on arrival and after sign-in. It shows the kills still needed, lights rank icons up to the
 * current rank and tints those above, moves the border to the current rank and sizes the XP bar
 * from two lookup tables. OnFindGuiObjects resolves the editor objects and rebuilds the rank
 * arrays each time. Play goes to loading, and back returns to mini-mission selection.
 */
using UnityEngine;

public class ScreenControllerMiniGameBrief : ScreenController
{
    public GUIEd_Object _xpBar_Ed;
    public GUIEd_Object _currentRankBorder_Ed;
    public GUIEd_Object _killsLbl_Ed;
    private GUIObject _xpBar;
    private GUIObject _currentRankBorder;
    private GUIObject _killsLbl;
    public GUIEd_Object[] _rankIcons_Ed = new GUIEd_Object[GlobalDefines.GameDefines._cRankMax];
    private GUIObject[] _rankIcons;
    public GUIEd_Object[] _rankTints_Ed = new GUIEd_Object[GlobalDefines.GameDefines._cRankMax];
    private GUIObject[] _rankTints;
    /// <summary>
    /// Bar width per rank, indexed by rank minus one; as kills accrue, the bar grows from entry n
    /// toward entry n+1.
    /// </summary>
    private readonly float[] _xpBarWidths = { 0.079f, 0.170f, 0.259f, 0.349f, 0.437f, 0.527f, 0.617f, 0.709f, 0.783f };
    /// <summary>
    /// Horizontal offset of the rank border, one entry per rank, with the same indexing as the
    /// widths.
    /// </summary>
    private readonly float[] _boarderPos = { 0.095f, 0.185f, 0.275f, 0.365f, 0.454f, 0.542f, 0.632f, 0.723f, 0.814f };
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
        SetGuiElements();
    }

    protected override void OnUpdateInherited()
    {

    }

    public override void OnUserSignedIn()
    {
        base.OnUserSignedIn();
        SetGuiElements();
    }

    private void SetGuiElements()
    {
        if(_killsLbl != null)
        {
            // Remaining kills; for example, 10 to kill with 4 killed shows "6".
            _killsLbl.guiText = (GlobalInGameData._pRankEnemiesToKill - GlobalInGameData._pRankEnemiesKilled).ToString();
        }
        // The rank is 1-based; currentx is its zero-based index into the icons and both tables.
        int currentx = GlobalInGameData._pRankPlayerCurrent - 1;

        if (_rankIcons != null)
        {
            for (int i = 0; i < _rankIcons.Length; i++)
            {
                if (_rankIcons[i] == null)
                {
                    continue;
                }
                // Icons and tints are complementary: at rank 3, icons 0 to 2 are shown and tints
                // cover index 3 onward.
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
            // onChange("bounds") is called after editing bounds to notify the object of the new
            // value.
            _currentRankBorder.onChange("bounds");
        }


        // At the top rank the bar is drawn at the last table width.
        float scale = _xpBarWidths[8];
        if (GlobalInGameData._pRankPlayerCurrent != GlobalDefines.GameDefines._cRankMax)
        {
            float percent = 0.0f;
            // Both counts must be non-zero, otherwise percent stays 0 and no division happens. The
            // cast to float avoids integer division: rank 3 with 5 of 10 kills gives 0.5 and a
            // width of 0.259 + (0.349 - 0.259) * 0.5 = 0.304.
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
        FindSingleGuiObject(ref _xpBar_Ed, ref _xpBar);
        FindSingleGuiObject(ref _currentRankBorder_Ed, ref _currentRankBorder);
        FindSingleGuiObject(ref _killsLbl_Ed, ref _killsLbl);
        // Null or empty editor arrays give null runtime arrays, which SetGuiElements skips.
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

    public void OnPlayPressed()
    {
        FollowLink("Loading", true);
    }

    protected override void OnBackPressed()
    {
        // The sound plays only when a SoundManager exists; the link is followed either way.
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlayOneShotSoundGui("gu_back_01");
        }
        FollowLink("MiniMissionSelect", true);
    }
}
