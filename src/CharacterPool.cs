using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lazily created singleton that keeps inactive characters per type under one persistent holder
/// object for reuse.
/// </summary>
public class CharacterPool
{
	#region Private Data
	
	static private CharacterPool _instance = null;
	
	/// <summary>
	/// These fields pass results between private helpers, so calls must not interleave or re-enter.
	/// </summary>
	DeepThought.Neuron _initDataNeuron;
    static private readonly string _cCharacterHolderObjectName = "xxxUnusedCharacters";
	GameObject _characterPoolObj;
	CharacterData _tempData;
	List<CharacterData> _tempList;
    static private readonly string _cNodeName_Rate = "rangedFireRate";
	
	Dictionary< GlobalDefines.CHARACTER, List<CharacterData> > _characters;
    #endregion

	#region Singleton Setup
	
	static public CharacterPool _pInstance
	{	
		get
		{
			if( _instance == null )
				_instance = new CharacterPool();
			
			return _instance;
		}
	}
	
	private CharacterPool()
	{
		// One list for every enum value from _501ST_CLONE up to the count, so indexing by a valid
		// type never misses.
		_characters = new Dictionary< GlobalDefines.CHARACTER, List<CharacterData> >( (int)GlobalDefines.CHARACTER.NUM_CHARACTERS );	
		
		for( GlobalDefines.CHARACTER i = GlobalDefines.CHARACTER._501ST_CLONE; i < GlobalDefines.CHARACTER.NUM_CHARACTERS; ++i )
		{
			_characters.Add( i, new List<CharacterData>() );
		}
		
		_characterPoolObj = new GameObject( _cCharacterHolderObjectName );
		GameObject.DontDestroyOnLoad( _characterPoolObj );
	}
	
	~CharacterPool()
	{
		ClearCharacterPool();
		_characters = null;
		GameObject.Destroy( _characterPoolObj );
	}
	
	#endregion
	
	#region Fetch & Release API
	
	public void PreMakeCharacterOfType( GlobalDefines.CHARACTER type )
	{
		if( type == GlobalDefines.CHARACTER.INVALID_CHARACTER )
			return;
		
		CreateCharacterOfTypeFromData( type );
		if( _tempData != null && _tempData._characterObj != null )
		{
			// There are issues with the pool trying to keep the character active and add a weapon or spin the body 
			// such as Sidious at the start of his cinematic - so we force the character off once we have created it.
			_tempData.StopUse();
			
			_tempData._characterObj.transform.parent = _characterPoolObj.transform;
			_tempData._characterObj.transform.localPosition = Vector3.zero;
		}
		
		_tempData = null;
	}
	
	/// <summary>
	/// The ref result is cleared first and stays null if the type is invalid or creation fails.
	/// </summary>
	public void GetCharacterOfType( GlobalDefines.CHARACTER type, int ownerIdActor /*needed for multiplayer only*/, ref Character character )
	{
		if( character )
			character = null;
		
		if( type == GlobalDefines.CHARACTER.INVALID_CHARACTER )
			return;
		
		// The search fills _tempData on a hit, and creation fills it on success; both paths hand
		// off through that field.
		if( !FindExistingCharacterOfType( type ) )
			CreateCharacterOfTypeFromData( type );
		
		if( _tempData != null )
		{
			// Remove character object from Pool
			character = _tempData._characterScript;
			_tempData.StartUse( ownerIdActor );
		}
		
		_tempData = null;	
	}
	
	/// <summary>
	/// Entries whose objects were destroyed stay in the list but are skipped, so the list can grow
	/// with dead entries.
	/// </summary>
	private bool FindExistingCharacterOfType( GlobalDefines.CHARACTER type )
	{
		// Get the list of the type we want from the dictionary of lists, and then loop through the list for any availabil.
		_tempList = _characters[type];
		
		foreach( CharacterData data in _tempList )
		{
			if( data == null )
				continue;
			
			if( data.IsInUse() )
				continue;
			
			// Check for fields in the object being null
			if( data._characterObj != null && data._characterScript != null )
			{
				_tempData = data;	
				return true;
			}
		}
		
		_tempList = null;
		
		return false;
	}
	
	/// <summary>
	/// Frees every in-use character of this type owned by the actor, not only the first.
	/// </summary>
	public void FreeCharacterOfType( GlobalDefines.CHARACTER type, int ownerIdActor )
	{
		_tempList = _characters[type];
		
		foreach( CharacterData data in _tempList )
		{
			if( data == null )
				continue;
			
			if( !data.IsInUse() )
				continue;
				
			if( data._currentOwnerIdActor == ownerIdActor )
			{
				data._characterScript.ClearWeaponsList();

				// Freeing the character for use
				data.StopUse();
				
				// Re-parent the character.
				if( _characterPoolObj != null )
					data._characterObj.transform.parent = _characterPoolObj.transform;
				
				data._characterObj.transform.localPosition = Vector3.zero;
			}
		}
		
		_tempList = null;
	}
	#endregion
	
	#region Data Methods
	
	/// <summary>
	/// On early returns _tempData may still hold the previous value or an empty record that was
	/// never added to the pool.
	/// </summary>
	private void CreateCharacterOfTypeFromData( GlobalDefines.CHARACTER type )
	{
		if( ( Facades<GameDataFacade>.Instance == null ) )
			return;
		
		// Get the character node from the Game Data
		Facades<GameDataFacade>.Instance.LookUpCharacterTypeDataNeuron( type, out _initDataNeuron );
		if( _initDataNeuron == null )
		{
			Debug.LogWarning( "CharacterPool::CreateCharacterOfTypeFromData - could not find data node for character type: " + type );
			return;	
		}
		
		// Look up "Prefab" string to get the ingameprefab name
		GlobalDefines.GameDefines._globalDummyNeuron = _initDataNeuron.tryGetChild( GlobalDefines.GameDefines._cDataNodeName_Prefab );
		if( GlobalDefines.GameDefines._globalDummyNeuron == null)
		{
			Debug.LogWarning( "CharacterPool::CreateCharacterOfTypeFromData - could not find the prefab Child in the character Data neuron. Character: " + type );
			return;
		}
		
		_tempData = new CharacterData();
		
		// Load the model from the resource folder.
		Object pRefab = Resources.Load( GlobalDefines.GameDefines._globalDummyNeuron.Text );
		if( pRefab == null )
		{
			Debug.LogWarning( "CharacterPool::CreateCharacterOfTypeFromData - " + GlobalDefines.GameDefines._globalDummyNeuron.Text + " resource was null" );
			return;
		}
		_tempData._characterObj = Object.Instantiate( pRefab ) as GameObject;
		if( _tempData._characterObj != null )
		{
			// Get the Character script that should now be on the character object.
			_tempData._characterScript = _tempData._characterObj.GetComponent<Character>();
			if( _tempData._characterScript == null )
			{
				Debug.LogWarning( "CharacterPool::CreateCharacterOfTypeFromData - SETUP ISSUE this character prefab does not have a character script component, it needs one.... Type: " + type );
				GameObject.Destroy( _tempData._characterObj );
				_tempData = null;
			}
			else
			{
				// Now we can access the character script we can add the rate of fire to it.
                GlobalDefines.GameDefines._globalDummyNeuron = _initDataNeuron.tryGetChild(_cNodeName_Rate);
				if( GlobalDefines.GameDefines._globalDummyNeuron != null )
					_tempData._characterScript._pRateOfFire = GlobalDefines.GameDefines._globalDummyNeuron.Number;
				else
				{
					Debug.LogWarning( "CharacterPool::CreateCharacterOfTypeFromData - could not find the rate of fire Child in character Data neuron. character: " + type );
				}
				
				// Now add this to the pool!
				_characters[type].Add( _tempData );			
				
				// Mark as do not destroy on load - this will mark all children as not to destroy as well.
				GameObject.DontDestroyOnLoad( _tempData._characterObj );
			}
		}
		else
		{
			Debug.LogWarning( "CharacterPool::CreateCharacterOfTypeFromData - could not create the character from pRefab. Prefab Name: " + GlobalDefines.GameDefines._globalDummyNeuron.Text );	
		}
	}
	
	public void ClearCharacterPool()
	{
		foreach( KeyValuePair< GlobalDefines.CHARACTER, List< CharacterData > > kvp in _characters )
		{
			if( kvp.Value == null )
				continue;
			
			foreach( CharacterData data in kvp.Value )
			{
				if(data == null )
					continue;
				
				if( data._characterObj != null )
					GameObject.Destroy( data._characterObj );
				data.ResetAll();
			}
			
			kvp.Value.Clear();
		}
	}
	#endregion
	
	#region Character Data Class
	
	/// <summary>
	/// A record counts as in use only with both the flag set and a real owner id, so StartUse with
	/// -1 leaves it free.
	/// </summary>
	internal class CharacterData
	{
		public CharacterData()
		{
		}
		
		~CharacterData()
		{
			ResetAll();
		}
		
		internal void ResetAll()
		{
			_inUse = false;
			_currentOwnerIdActor = GlobalDefines.GameDefines._cInvalidId;
			_characterScript = null;
			_characterObj = null;
		}
		
		internal void StartUse( int ownerIdActor )
		{
			_inUse = true;
			_currentOwnerIdActor = ownerIdActor;
			if( _characterObj != null )
			{
				_characterObj.transform.parent = null;
			}
		}
		
		internal void StopUse()
		{
			_inUse = false;
			_currentOwnerIdActor = GlobalDefines.GameDefines._cInvalidId;
			if( _characterObj != null )
			{
				_characterObj.SetActive(false);
				_characterObj.transform.parent = null;
			}
		}
			
		internal bool IsInUse()
		{
			return ( _inUse && ( _currentOwnerIdActor != GlobalDefines.GameDefines._cInvalidId ) );
		}
		
		private bool 		_inUse = false;

		internal Character 	_characterScript = null;
		
		internal GameObject _characterObj = null;
		
		internal int 		_currentOwnerIdActor = GlobalDefines.GameDefines._cInvalidId;		// Unique ID for each character so that the is used correctly in multiplayer.
	}

	#endregion
}
