/// <summary>
/// The player picks a side, then goes on to the main menu.
/// </summary>
public class ScreenControllerSelectSide : ScreenController
{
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
	}

	protected override void OnUpdateInherited()
	{
	}

	protected override void OnFindGuiObjects()
	{
	}

	/// <summary>
	/// The side is set before leaving because the main menu's progress lookups and its Continue
	/// mission read the player's allegiance to pick that side's saved data.
	/// </summary>
	public void OnJediPressed()
	{
		ActorAllegiance._pPlayerAllegiance = GlobalDefines.ALLEGIANCE.JEDI;
		FollowLink("MainMenu", true);
	}

	public void OnSithPressed()
	{
		// Any side other than JEDI makes Continue read the Sith last-mission entry.
		ActorAllegiance._pPlayerAllegiance = GlobalDefines.ALLEGIANCE.SITH;
		FollowLink("MainMenu", true);
	}
}
