/*
 * Runs a timed sequence of legal splash pages, then an intro movie, then moves on to the
 * side-selection screen. Each entry of _screens groups GUI objects that OnFindGuiObjects resolves
 * once, and SetGuiObjects shows only the group whose position matches _currentScreenIndex.
 * Activation resets the timer and the index and picks the first state. OnUpdateInherited then
 * drives a SCREENS, MOVIE, DONE state machine one frame at a time.
 */
using UnityEngine;

public class ScreenControllerLegalSplash : ScreenController
{
    [System.Serializable]
    public class SplashElements
    {
        public bool _reverseAlpha;
        public GUIEd_Object[] _objects_Ed;
        /// <summary>
        /// Filled by OnFindGuiObjects; it stays null for entries with no editor objects, and
        /// SetGuiObjects skips those.
        /// </summary>
        internal GUIObject[] _objects;
    }

    public SplashElements[] _screens;
    private int _numScreens;
    private int _currentScreenIndex;
    /// <summary>
    /// Seconds each splash page stays up before UpdateScreens advances to the next.
    /// </summary>
    private const float _cScreenDisplayTime = 3.0f;
    private float _time;
    private enum STATE
    {
        SCREENS,
        MOVIE,
        DONE
    }
    private STATE _stateCurrent;


    private const string _cIntroMovieName = "IntroMovie";
    // Use this for initialization
    protected override void OnInitialiseInherited()
    {

    }

    protected override void OnScreenActivatedInherited()
    {
        _numScreens = 0;
        if (_screens != null)
        {
            _numScreens = _screens.Length;
        }
        _time = 0.0f;
        _currentScreenIndex = 0;
        // With no screens configured, the sequence starts directly at the movie.
        SwitchToState(_numScreens > 0 ? STATE.SCREENS : STATE.MOVIE);
        // Called after the index reset so that only page 0 is shown on activation.
        SetGuiObjects();
    }

    protected override void OnScreenDeactivatedInherited()
    {

    }

    protected override void OnLocationChangeInherited(string[] info)
    {
        FreezeGame(false);
    }

    protected override void OnUpdateInherited()
    {
        switch (_stateCurrent)
        {
            case STATE.SCREENS:
                UpdateScreens();
                break;
            case STATE.MOVIE:
                UpdateMovie();
                break;
            default:
            case STATE.DONE:
                // Any unexpected state value also lands here, so the controller always leaves for
                // SelectSide once the sequence ends.
                FollowLink("SelectSide", true);
                break;
        }
    }

    private void SwitchToState(STATE stateNew)
    {
        switch (_stateCurrent)
        {
            case STATE.SCREENS:
                break;
            case STATE.MOVIE:
                break;
            default:
                break;
        }
        _stateCurrent = stateNew;
        switch (_stateCurrent)
        {
            case STATE.SCREENS:
                break;
            case STATE.MOVIE:
                // Entering MOVIE is the only transition with a side effect; UpdateMovie then polls
                // _pMoviePlaying to detect the end.
                PlayMovie(_cIntroMovieName);
                break;
            case STATE.DONE:
                break;
            default:
                break;
        }
    }

    private void UpdateScreens()
    {
        _time += Time.deltaTime;
        if(_time >= _cScreenDisplayTime)
        {
            // The timer restarts at zero rather than subtracting 3, so the overshoot of the last
            // frame is dropped. Three pages therefore change at about 3 s, 6 s and 9 s of
            // accumulated frame time, each give or take one frame.
            _time = 0.0f;
            _currentScreenIndex++;
            SetGuiObjects();
        }
        // This is checked after SetGuiObjects. Once the index passes the last page, every page's
        // objects are already hidden before the movie starts; with 3 pages, index 3 hides them all
        // and switches to MOVIE.
        if (_currentScreenIndex >= _numScreens)
        {
            SwitchToState(STATE.MOVIE);
        }
    }

    private void UpdateMovie()
    {
        if (!_pMoviePlaying)
        {
            SwitchToState(STATE.DONE);
        }
    }


    private void SetGuiObjects()
    {
        if(_numScreens > 0)
        {
            // Starts at -1 and increments before the null checks, so indexer always equals the
            // position in _screens even when entries are skipped.
            int indexer = -1;
            foreach(SplashElements se in _screens)
            {
                indexer++;
                if(se == null)
                {
                    continue;
                }
                if(se._objects == null)
                {
                    continue;
                }
                for(int i = 0; i < se._objects.Length; i++)
                {
                    if(se._objects[i] == null)
                    {
                        continue;
                    }
                    // Every object of every page is written, so the previously shown page is
                    // hidden in the same pass.
                    se._objects[i].active = indexer == _currentScreenIndex;
                }
            }
        }
    }

    protected override void OnFindGuiObjects()
    {
        if(_screens == null)
        {
            return;
        }
        foreach(SplashElements se in _screens)
        {
            if(se == null)
            {
                continue;
            }
            if(se._objects_Ed == null)
            {
                continue;
            }
            if(se._objects_Ed.Length == 0)
            {
                continue;
            }
            // Allocated only once, sized to the editor array; later calls reuse it and refill each
            // slot by reference.
            if(se._objects == null)
            {
                se._objects = new GUIObject[se._objects_Ed.Length];
            }
            for(int i = 0; i < se._objects_Ed.Length; i++)
            {
                FindSingleGuiObject(ref se._objects_Ed[i], ref se._objects[i]);
            }
        }
    }
}
