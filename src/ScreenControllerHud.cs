using UnityEngine;

/// <summary>
/// The in-game screen: the pause and map buttons, the tutorial box with its text, and the
/// achievement box.
/// </summary>
public class ScreenControllerHud : ScreenController
{
	public static ScreenControllerHud Instance = null;

	public GUIEd_Object _pauseButton_Ed;
	public GUIEd_Object _mapButton_Ed;
	public GUIEd_Object _tutorialBox_Ed;
	public GUIEd_Object _tutorialText_Ed;
	public GUIEd_Object _achievementBox_Ed;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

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
		GlobalInGameData._pHudShown = true;
		FreezeGame(false);
	}

	protected override void OnUpdateInherited()
	{
	}

	protected override void OnFindGuiObjects()
	{
	}

	#region Tutorial box
	/// <summary>
	/// The box tweens in as it is shown.
	/// </summary>
	public void ShowTutorialBox()
	{
		_tutorialBox_Ed.SetActive(true);
		_tutorialBox_Ed.OnRewindAnimation();
		_tutorialBox_Ed.OnPlayAnimation(1.0f);
	}

	public void HideTutorialBox()
	{
		_tutorialBox_Ed.OnStopAnimation();
		_tutorialBox_Ed.SetActive(false);
	}

	/// <summary>
	/// The text comes already looked up; the override root is kept with it.
	/// </summary>
	public void SetTutorialText(string text, string rootOverride)
	{
		_tutorialText_Ed._pOverrideLocalisationRoot = rootOverride;
		_tutorialText_Ed.textid = text;
	}

	public bool IsTweening()
	{
		return _tutorialBox_Ed.gameObject.activeSelf && _tutorialBox_Ed.OnGetAnimPlaying();
	}

	/// <summary>
	/// A tap on the box moves the prompts on.
	/// </summary>
	public void OnTutorialBoxPressed()
	{
		if (TutorialSystem.Instance != null)
		{
			TutorialSystem.Instance.OnTutorialBoxTouch();
		}
	}

	public void HideAchievementBox()
	{
		_achievementBox_Ed.SetActive(false);
	}
	#endregion

	#region Buttons
	public void showPauseButton()
	{
		_pauseButton_Ed.SetActive(true);
	}

	public void hidePauseButton()
	{
		_pauseButton_Ed.SetActive(false);
	}

	public void ShowMapButton()
	{
		_mapButton_Ed.SetActive(true);
	}

	public void HideMapButton()
	{
		_mapButton_Ed.SetActive(false);
	}

	public void OnPausePressed()
	{
		FollowLink("Pause", true);
	}

	public void OnMapPressed()
	{
		FollowLink("Map", true);
	}
	#endregion
}
