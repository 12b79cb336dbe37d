using UnityEngine;
using DeepThought;

public class GameSceneInitialise : MonoBehaviour
{
	public string _titleSaveKey = "yodaCron2013";

	/// <summary>
	/// The save key must be set before loading data or checking sign-in, which read saves.
	/// </summary>
	public void Initialise()
	{
		Debug.Log( "Setting title save key to " + _titleSaveKey );
		SaveDataFacade.TITLE_SAVE_KEY = _titleSaveKey;
		
		FlowLoader flowLoader = GetComponent<FlowLoader>();
		if( flowLoader != null )
		{
			flowLoader.Initialise();
		}
		
		// Register any parts of the application that needs to know about the loading of a new file set.
        Facades<FlowFacade>.Instance.AddLocationChangeTarget( Facades<GUILayoutFacade>.Instance );
        
		if( flowLoader != null )
		{
			flowLoader.SetStartLocation();
		}
		
		Application.targetFrameRate = 30;
		
		if( Facades<GameDataFacade>.Instance != null )
        {
            Facades<GameDataFacade>.Instance.LoadAllData();
        }
		Facades<UserAccountFacade>.Instance.CheckSignIn();
	}
}
