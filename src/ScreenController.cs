using System;
using System.Collections.Generic;

using UnityEngine;

[RequireComponent( typeof( GUIEd_Screen ) )]
public abstract class ScreenController : MonoBehaviour
{
    [FlagsAttribute]
    protected enum SCREENFLAG : int
    {
        IsInitialised        = 1 << 0,
        IsVisible            = 1 << 1,
        FirstUpdateOnShown   = 1 << 2,
        FirstUpdateEver      = 1 << 3,
        MoviePlaying         = 1 << 4,
    }
    
    [Serializable]
    public class ElementFxData
    {
        public GUIEd_Object     _element_Ed;
        internal GUIObject      _element;
        internal float          _speed             = 1.0f;
        private  float          _alpha             = 1.0f;
        
        public bool             _pPlaying   { get { return GetAnimPlaying(); } }
        public float            _pAlpha
        {
            get
            {
                return _alpha;
            }
            set
            {
                _alpha = value;
                
                if( _element != null )
                {
                    if( _element.alphaInShader != _alpha )
                    {
                        _element.alphaInShader		= _alpha;
                    }
                }
            }
        }
        
        internal void Play()
        {
            if( _element_Ed != null )
            {
                _element_Ed.OnPlayAnimation( _speed );
            }
        }
        
        internal float GetAnimParametric()
        {
            if( _element_Ed != null )
            {
                return _element_Ed.OnGetAnimParametric();
            }
            
            return( GlobalDefines.GameDefines._cInvalidFloat );
        }
        
        internal bool GetAnimPlaying()
        {
            if( _element_Ed != null )
            {
                return _element_Ed.OnGetAnimPlaying();
            }
            
            return( false );
        }
        
        internal void Rewind()
        {
            Stop();
            
            if(    _element_Ed != null
                && _element_Ed.animation != null )
            {
                _element_Ed.OnRewindAnimation();
            }
        }
        
        internal void Stop()
        {
            if(    _element_Ed != null
                && _element_Ed.animation != null )
            {
                _element_Ed.OnStopAnimation();
            }
        }
        
        internal void FindGuiObjects( ScreenController parent )
        {
            if( parent == null )
            {
                return;
            }
            
            if( (_element_Ed != null) && (_element == null) )
            {
                parent.FindSingleGuiObject( ref _element_Ed, ref _element );
            }
        }
    }
    
    [Serializable]
    public class BonusMissionElement
    {
        public GUIEd_Object                     _wholeButton_Ed;
        public GUIEd_Object						_jediButton_Ed;
        public GUIEd_Object						_sithButton_Ed;
        public GUIEd_Object						_letterText_Ed;
        public GUIEd_Object						_lockedIcon_Ed;
        
        public GlobalDefines.MISSION[]			_missionToLaunch    = new GlobalDefines.MISSION[ (int)GlobalDefines.PLANET.NUM_PLANETS ];
        
        internal bool							_unlocked;
        internal GUIObject						_wholeButton;
        internal GUIObject						_jediButton;
        internal GUIObject						_sithButton;
        internal GUIObject						_letterText;
        internal GUIObject						_lockedIcon;
        internal List< string >					_buttonGoNames		= new List< string >( 2 );
    }
    
    //##################################################
    
    protected GUIEd_Screen						_screenInspectorScript;
    protected GameDataFacade					_gameData;
    
    [ SerializeField ]
    protected GUIEd_Object						_versionText_Ed;
    [ SerializeField ]
    protected GUIEd_Object						_helpButton_Ed;
    [ SerializeField ]
    protected GUIEd_Object						_fullScreenButton_Ed;
    [ SerializeField ]
    protected GUIEd_Object						_audioOnButton_Ed;
    [ SerializeField ]
    protected GUIEd_Object						_audioOffButton_Ed;
    [ SerializeField ]
    protected GUIEd_Object						_legoSignInButton_Ed;
    
    // These buttons toggle between states depending on various things
    [ SerializeField ]
    protected GUIEd_Object[]					_jediElementsStatic_Ed;
    [ SerializeField ]
    protected GUIEd_Object[]					_sithElementsStatic_Ed;
    
    // This button toggles between states depending on whether the user has signed in over we app
    [ SerializeField ]
    protected GUIEd_Object[]					_signInElementsStatic_Ed;
        
    // This button will be deactivated if there is a pop up on our screen (Help, Offline Launch, Buy Game, ...)
    [ SerializeField ]
    protected GUIEd_Object[]					_hideOnPopUps_Ed;
    
    //##################################################
    
    private float								_timeOfScreenShown;
    
    private GUIObject							_versionText;
    private GUIObject							_helpButton;
    private GUIObject							_fullScreenButton;
    private GUIObject							_audioOnButton;
    private GUIObject							_audioOffButton;
    private GUIObject							_legoSignInButton;
    
    private GUIObject[]							_jediElementsStatic;
    private GUIObject[]							_sithElementsStatic;
    
    private GUIObject[]							_signInElementsStatic;
    
    private GUIObject[]							_hideOnPopUps;
    
    private SCREENFLAG							_screenFlags;

    //##################################################
    
    // to be implemented by inheriting screen controllers
    protected abstract void OnScreenActivatedInherited();
    protected abstract void OnScreenDeactivatedInherited();
    protected abstract void OnInitialiseInherited();
    protected abstract void OnUpdateInherited();
    protected abstract void OnFindGuiObjects();
    protected abstract void OnLocationChangeInherited( string[] info );
    
    //##################################################
    
    //////////////////////////////////////////////////////////////////
	//PROPERTIES
    //////////////////////////////////////////////////////////////////
    protected bool             	_pMoviePlaying		        { get { return( CheckFlag( SCREENFLAG.MoviePlaying ) ); } }
    protected bool             	_pAllowButtonInput	        { get { return( Time.realtimeSinceStartup - _timeOfScreenShown >= 0.1f ); } }
    protected float            	_pTimeSinceScreenShown      { get { return( Time.realtimeSinceStartup - _timeOfScreenShown ); } }
    
    //////////////////////////////////////////////////////////////////
    //private vars
    //////////////////////////////////////////////////////////////////
    private string                  _musicThatWas       = GlobalDefines.GameDefines._cInvalidString;
    
    //////////////////////////////////////////////////////////////////
	//METHODS
	//////////////////////////////////////////////////////////////////
    public void Initialise()
    {
        // Inherited init
        OnInitialiseInherited();
        
        // Get our inspector UI script
        _screenInspectorScript              = gameObject.GetComponent< GUIEd_Screen >();
        
        // Get GUI objects
        if( _screenInspectorScript != null )
        {
            FindGuiObjects();
        }
        
        // Set Flag
        SetFlag( SCREENFLAG.IsInitialised, true );
        SetFlag( SCREENFLAG.FirstUpdateOnShown, false );
        
        if( _versionText != null )
        {
		    _versionText.guiText					= string.Format( "v{0}", "3" );
        }
        
        if( _legoSignInButton != null )
        {
		    _legoSignInButton.active				= false;
		    _legoSignInButton.interactive			= false;
        }
    }
    
    private void Update()
    {
        if( !CheckFlag( SCREENFLAG.IsVisible ) )
        {
            return;
        }
        
        if( !CheckFlag( SCREENFLAG.IsInitialised ) )
        {
            Initialise();
        }
                
        if( CheckFlag( SCREENFLAG.MoviePlaying ) )
        {
            UpdateMovie();
        }
        
        OnUpdateInherited();
        
        SetFlag( SCREENFLAG.FirstUpdateOnShown, false );
        
        if( CheckFlag( SCREENFLAG.FirstUpdateEver ) )
        {
            ToggleFlag( SCREENFLAG.FirstUpdateEver );
        }
    }
    
    public void OnLocationChange( string[] info )
    {
        OnPopUp( false );
        
        _timeOfScreenShown                      = Time.realtimeSinceStartup;
        
        SetFlag( SCREENFLAG.FirstUpdateOnShown, true );
        
        GlobalInGameData._pHudShown             = false;
        GlobalInGameData._pBuildScreenActive    = false;
        
        bool _playerIsJedi                          = ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI;//Jedi
        
		if( _jediElementsStatic != null )
        {
			foreach( GUIObject _obj in _jediElementsStatic )
			{
				if( _obj == null )
				{
					continue;
				}
			
				_obj.active		= _playerIsJedi;
			}
		}
        
		if( _sithElementsStatic != null )
        {
			foreach( GUIObject _obj in _sithElementsStatic )
			{
				if( _obj == null )
				{
					continue;
				}
				
				_obj.active		= !_playerIsJedi;
			}
		}
        
        if( Facades< UserAccountFacade >.Instance != null )
        {
            bool _signedIn				= Facades< UserAccountFacade >.Instance.isSignedIn;
            
		    if( _signInElementsStatic != null )
            {
			    foreach( GUIObject _obj in _signInElementsStatic )
			    {
				    if( _obj == null )
				    {
					    continue;
				    }
				    
				    _obj.active			= !_signedIn;
			    }
		    }
        }
        
        if( _fullScreenButton != null )
        {
		    _fullScreenButton.active		= true;
        }
        
        if( SoundManager.Instance != null )
        {
            if( _audioOnButton != null )
            {
		        _audioOnButton.active		= SoundManager.Instance.Mute;
		    }
            
            if( _audioOffButton != null )
            {
		        _audioOffButton.active		= !SoundManager.Instance.Mute;
		    }
        }
        
        if( _legoSignInButton != null && Facades< UserAccountFacade >.Instance != null )
        {
		    _legoSignInButton.active		= Facades< UserAccountFacade >.Instance.isSignedIn == false && GlobalInGameData._pUseLegoId;
		    _legoSignInButton.interactive	= Facades< UserAccountFacade >.Instance.isSignedIn == false && GlobalInGameData._pUseLegoId;
        }
        
        FreezeGame( true );
        
        OnLocationChangeInherited( info );
    }
    
    public void OnScreenActivated()
    {
        _gameData                                   = GlobalInGameData._pGameDataFacade;
        
        if( !CheckFlag( SCREENFLAG.IsInitialised ) )
        {
            Initialise();
        }
        
        OnScreenActivatedInherited();
        
        SetFlag( SCREENFLAG.IsVisible, true );
    }
    
    public void OnScreenDeactivated()
    {
        OnScreenDeactivatedInherited();
        
        SetFlag( SCREENFLAG.IsVisible, false );
    }
    
    protected void FindSingleGuiObject( ref GUIEd_Object edObj, ref GUIObject obj )
    {
        obj         = null;
        
        if( edObj != null )
        {
            obj		= edObj._object;
                
            if( obj == null )
            {
                Debug.LogError( "ScreenController::FindGUiObjects() - " + edObj.name + " Set Cant be found." );
            }
        }
    }
    
    public virtual void OnUserSignedIn()
    {
        if( _legoSignInButton == null )
        {
            return;
        }
        
		_legoSignInButton.active		= false;
		_legoSignInButton.interactive	= false;
    }
    
    protected virtual void OnAudioOnPressed()
    {
        if( _audioOnButton != null )
        {
            _audioOnButton.active		= false;
        }
        
        if( _audioOffButton != null )
        {
            _audioOffButton.active		= true;
        }
        
        if( SoundManager.Instance != null )
        {
		    SoundManager.Instance.Mute		= false;
        }
    }
    
    protected virtual void OnAudioOffPressed()
    {
        if( _audioOnButton != null )
        {
            _audioOnButton.active		= true;
        }
        
        if( _audioOffButton != null )
        {
            _audioOffButton.active		= false;
        }
        
        if( SoundManager.Instance != null )
        {
		    SoundManager.Instance.Mute		= true;
        }
    }
    
    protected virtual void OnHelpPressed()
    {
        Debug.LogWarning( "needs functionality" );
    }
    
    protected virtual void OnFullScreenPressed()
    {
        Facades< GUILayoutFacade >.Instance.ToggleFullscreen();
    }
    
    protected virtual void OnButtonHover()
    {
        SoundManager.Instance.PlayOneShotSoundGui( "gu_hover_over" );
    }
    
    protected virtual void OnButtonLeave()
    {
    }
    
    protected virtual void OnButtonPress()
    {
    }
    
    protected virtual void OnButtonRelease()
    {
		if( _screenInspectorScript.name == "EnterCode(Clone)" )
		{
			return;
		}
		
		if( _screenInspectorScript.name == "UnitBuildScreen(Clone)" )
		{
			return;
		}
		
        int _random			= UnityEngine.Random.Range( 0, 2 );
        
        string _whichOne	= "gu_select_0" + ( _random + 1 );
        
        SoundManager.Instance.PlayOneShotSoundGui( _whichOne, 0.25f, true );
    }
    
    protected virtual void OnBackButtonRelease()
    {
    }
    
    protected virtual void OnLockedButtonRelease()
    {
    }
    
    protected virtual void OnLegoPressed()
    {
        if( GlobalInGameData._pUseLegoId == false )
        {
            return;
        }
        
        PostLegoPressed();
    }
    
    private void OnLegoPressed_online( bool online )
    {
        if( online == false )
        {
            LocalisationFacade __localisationFacade		= Facades< LocalisationFacade >.Instance;
            
            ExternalMessageHandler.Instance.userNotificationCallback_accept.callback	= ExternalMessageHandler.OnConnectRequestMessage;
            ExternalMessageHandler.Instance.userNotificationCallback_accept.name		= __localisationFacade.GetStringOrEmpty( "DIALOG/OK" );
            ExternalMessageHandler.Instance.userNotificationCallback_refuse.name		= null;
            
            ExternalMessageHandler.Instance.ShowAlert( __localisationFacade.GetStringOrEmpty( "SaveFlow/LEGOIDSave" ),
                                                        __localisationFacade.GetStringOrEmpty( "SaveFlow/FeatureNeedsInternet" ) );
        }
        else
        {
            PostLegoPressed();
        }
    }
    
    private void PostLegoPressed()
    {
        Facades< UserAccountFacade >.Instance.SignIn();
    }
    
    protected virtual void OnBackPressed()
    {
        OnScreenLeave();
        
        if(    Facades< FlowFacade >.Instance != null
            && SoundManager.Instance != null )
        {
            SoundManager.Instance.PlayOneShotSoundGui( "gu_back_01" );
            Facades< FlowFacade >.Instance.GoBack( string.Empty );
        }
    }
    
    protected virtual void OnScreenLeave()
    {
        FreezeGame( false );
    }
    
    private void FindGuiObjects()
    {
        FindSingleGuiObject( ref _versionText_Ed, ref _versionText );
        FindSingleGuiObject( ref _helpButton_Ed, ref _helpButton );
        FindSingleGuiObject( ref _fullScreenButton_Ed, ref _fullScreenButton );
        FindSingleGuiObject( ref _audioOnButton_Ed, ref _audioOnButton );
        FindSingleGuiObject( ref _audioOffButton_Ed, ref _audioOffButton );
        FindSingleGuiObject( ref _legoSignInButton_Ed, ref _legoSignInButton );
        
        if(    _jediElementsStatic_Ed == null
            || _jediElementsStatic_Ed.Length <= 0 )
        {
            _jediElementsStatic			= null;
        }
        else
        {
            _jediElementsStatic					    		= new GUIObject[ _jediElementsStatic_Ed.Length ];
            for( int i = 0; i < _jediElementsStatic_Ed.Length; ++i )
            {
                FindSingleGuiObject( ref _jediElementsStatic_Ed[ i ], ref _jediElementsStatic[ i ] );
            }
        }
        
        if(    _sithElementsStatic_Ed == null
            || _sithElementsStatic_Ed.Length <= 0 )
        {
            _sithElementsStatic			= null;
        }
        else
        {
            _sithElementsStatic					    		= new GUIObject[ _sithElementsStatic_Ed.Length ];
            for( int i = 0; i < _sithElementsStatic_Ed.Length; ++i )
            {
                FindSingleGuiObject( ref _sithElementsStatic_Ed[ i ], ref _sithElementsStatic[ i ] );
            }
        }
        
        if(    _signInElementsStatic_Ed == null
            || _signInElementsStatic_Ed.Length <= 0 )
        {
            _signInElementsStatic		= null;
        }
        else
        {
            _signInElementsStatic					    	= new GUIObject[ _signInElementsStatic_Ed.Length ];
            for( int i = 0; i < _signInElementsStatic_Ed.Length; ++i )
            {
                FindSingleGuiObject( ref _signInElementsStatic_Ed[ i ], ref _signInElementsStatic[ i ] );
            }
        }
        
        if(    _hideOnPopUps_Ed == null
            || _hideOnPopUps_Ed.Length <= 0 )
        {
            _hideOnPopUps				= null;
        }
        else
        {
            _hideOnPopUps						    		= new GUIObject[ _hideOnPopUps_Ed.Length ];
            for( int i = 0; i < _hideOnPopUps_Ed.Length; ++i )
            {
                FindSingleGuiObject( ref _hideOnPopUps_Ed[ i ], ref _hideOnPopUps[ i ] );
            }
        }
        
        OnFindGuiObjects();
    }
    
    protected virtual void OnPopUp( bool popUpOpened )
    {
        if(    _hideOnPopUps == null
            || _hideOnPopUps.Length <= 0 )
        {
            return;
        }
        
		foreach( GUIObject _obj in _hideOnPopUps )
		{
			if( _obj == null )
			{
				continue;
			}
			
            // Set :: Hide if poopUp, Show if !popUp
			_obj.active		= !popUpOpened;
		}
    }
    
    protected void FollowLink( string linkName, bool leavingCurrentScreen = true )
    {
        if( leavingCurrentScreen )
        {
            OnScreenLeave();
        }
        
        if( Facades< FlowFacade >.Instance != null )
        {
            Facades< FlowFacade >.Instance.FollowLink( linkName );
        }
    }
    
    protected void FreezeGame( bool freeze )
    {
        if( freeze == true )
        {
            if( Time.timeScale == 1.0f )
            {
                Time.timeScale		= 0;
            }
        }
        else
        {
            if( Time.timeScale == 0 )
            {
                Time.timeScale		= 1;
            }
        }
    }
    
    protected void PlayMovie( string movieName )
    {
        if( movieName == GlobalDefines.GameDefines._cInvalidString )
        {
            return;
        }
        
        Facades< TrackingFacade >.Instance.setMetricData( "video", movieName );
        Facades< TrackingFacade >.Instance.LogCustomMetric( "StartVideo" );

        
        if( SoundManager.Instance != null )
        {
            _musicThatWas           = SoundManager.Instance.CurrentMusicPlaying ? SoundManager.Instance.CurrentMusic : string.Empty;
        
            SoundManager.Instance.StopMusic();
        }

        Facades< TrackingFacade >.Instance.setMetricData( "videoStartLabel", "Video - " + movieName );
        Facades< TrackingFacade >.Instance.setMetricData( "videoEndLabel", "Video End - " + movieName );


        Facades< TrackingFacade >.Instance.LogCustomMetric( "StartAVideo" );
 
       string fullFilename = GlobalInGameData._pMovieUrl + movieName + ".ogv";

       Debug.Log( "Loading Video: " + fullFilename );

        SetFlag( SCREENFLAG.MoviePlaying, true );
        
         StreamingVideo.Instance.setMovieUrl(fullFilename, true, () => { 
            StopMovie();
        });
         
        StreamingVideo.Instance.setVisiblity(true);
    }
    
    protected void StopMovie()
    {
        if(    SoundManager.Instance != null
            && _musicThatWas != string.Empty )
        {
            SoundManager.Instance.PlayMusic( _musicThatWas );
        }
        
        SetFlag( SCREENFLAG.MoviePlaying, false );
        Facades< TrackingFacade >.Instance.LogCustomMetric( "EndVideo" );

        Facades< TrackingFacade >.Instance.LogCustomMetric( "EndAVideo" );


        StreamingVideo.Instance.setVisiblity( false );
        
        Resources.UnloadUnusedAssets();
    }
    
    private void UpdateMovie()
    {  
        if( Input.anyKey )
        {
            StopMovie();
        }
    }
    
    protected void ChangeGUIObjectTexture( GUIObject objectToChange, string resourcesLocation )
    {
        if( objectToChange == null )
        {
            return;
        }
        
        ChangeGUIObjectTexture( objectToChange.monoObject, resourcesLocation );
    }
    
    protected void ChangeGUIObjectTexture( GUIEd_Object objectToChange, string resourcesLocation )
    {
        Texture2D _imageToSwap			        = null;
		
		#if !UNITY_WEBPLAYER
        _imageToSwap						= Resources.Load( "Texture_Hi/" + resourcesLocation ) as Texture2D;
        #endif
        
        if( _imageToSwap == null )
        {
            _imageToSwap					= Resources.Load( resourcesLocation ) as Texture2D;
        }
        
        if( _imageToSwap == null )
        {
            if( Debug.isDebugBuild )
            {
                Debug.Log( "ScreenController::ChangeGUIObjectTexture - Cannot change GUI texture. Unable to find texture [" + resourcesLocation + "] in resources." );
            }
            
            return;
        }
            
        ChangeGUIObjectTexture( objectToChange, _imageToSwap );
    }
    
    protected void ChangeGUIObjectTexture( GUIObject objectToChange, Texture newTexture )
    {
        if( objectToChange == null )
        {
            return;
        }
        
        ChangeGUIObjectTexture( objectToChange.monoObject, newTexture );
    }
    
    protected void ChangeGUIObjectTexture( GUIEd_Object objectToChange, Texture newTexture )
    {
        if( objectToChange == null )
        {
            return;
        }
        
        objectToChange._object.SetImageAsset( newTexture );
        
        objectToChange.image						    = newTexture;
        
        objectToChange._object.CheckForImageData();
        
        objectToChange._object.imageData.Initialise( true );
    }
    
    protected bool CheckFlag( SCREENFLAG flag )
    {
        return ( ( _screenFlags & flag ) != 0 );
    }
    
    protected void ToggleFlag( SCREENFLAG flag )
    {
        _screenFlags				^= flag;
    }
    
    protected void SetFlag( SCREENFLAG flag, bool set )
    {
        if( CheckFlag( flag ) != set )
        {
            ToggleFlag( flag );
        }
    }
}
