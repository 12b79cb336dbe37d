/*
 * Shows one achievement's icon, title and description, read from global popup data on each
 * activation, and goes back to the achievements link on close. The last instance to initialise is
 * kept in a static field.
 */
using UnityEngine;

public class ScreenControllerAchievementDetails : ScreenController
{
	/// <summary>
	/// Set during base Initialise, so it stays null until a screen of this type is activated or
	/// updated while visible.
	/// </summary>
	private static ScreenControllerAchievementDetails _instance;
	public GUIEd_Object achievementNameLbl;
	public GUIEd_Object achievementDescriptionLbl;
	public GUIEd_Object[] achi_Icons;
	private int numAchiIcons = 0;

	public static ScreenControllerAchievementDetails _pInstance
	{
		get
		{
			return _instance;
		}
	}

	protected override void OnInitialiseInherited()
	{
		_instance = this;
	}

	protected override void OnScreenActivatedInherited()
	{
		// Counted on each activation; before the first one it is zero, so SetAchievementDetails
		// hides no icons.
		numAchiIcons = achi_Icons.Length;

		SetAchievementDetails( GlobalInGameData._pAchiPopupIcon,
			                   GlobalInGameData._pAchiPopupTitle,
			                   GlobalInGameData._pAchiPopupDesc );
	}

	protected override void OnScreenDeactivatedInherited()
	{
	}

	protected override void OnLocationChangeInherited( string[] info )
	{
	}

	protected override void OnUpdateInherited()
	{
	}

	protected override void OnFindGuiObjects()
	{
	}

	public void OnCloseDetailsPanelPressed()
	{
		// Leaving the screen first resets the game's time scale from 0 to 1.
		FollowLink( "Achievements" );
	}

	public void SetAchievementDetails( int iconIndex, string AchievementTitle, string AchievementDescription )
	{
		//first turn of all icons
		for( int i = 0; i < numAchiIcons; ++i )
		{
			achi_Icons[ i ].gameObject.SetActive( false );
		}

		//switch on the correced icon
		achi_Icons[ iconIndex ].gameObject.SetActive( true );
		// iconIndex indexes achi_Icons directly; a value outside 0 to Length-1 throws before these
		// labels are set.
		achievementNameLbl.textid = AchievementTitle;
		achievementDescriptionLbl.textid = AchievementDescription;
	}
}
