using UnityEngine;

/// <summary>
/// Plays the game's sounds by name: clips from the audio folder in Resources, through a music, a
/// HUD and a GUI source of its own, and 3D sounds at a place or on an object.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance = null;

	public string audioFolder = "Audio/";
	public string menuMusic = "mu_menu";

	private AudioSource _music;
	private AudioSource _hud;
	private AudioSource _gui;
	private bool _mute = false;
	private string _currentMusic = string.Empty;

	public bool Mute
	{
		get { return _mute; }
		set
		{
			_mute = value;
			_music.mute = value;
			_hud.mute = value;
			_gui.mute = value;
		}
	}

	public string CurrentMusic
	{
		get { return _currentMusic; }
	}

	public bool CurrentMusicPlaying
	{
		get { return _music.isPlaying; }
	}

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
		_music = gameObject.AddComponent<AudioSource>();
		_music.loop = true;
		_hud = gameObject.AddComponent<AudioSource>();
		_gui = gameObject.AddComponent<AudioSource>();
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	private AudioClip GetClip(string name)
	{
		AudioClip clip = Resources.Load(audioFolder + name) as AudioClip;
		if (clip == null)
		{
			Debug.LogWarning("SoundManager::GetClip - no sound called " + name);
		}
		return clip;
	}

	public void PlayOneShot3DSound(string name, Vector3 position)
	{
		if (_mute)
		{
			return;
		}
		AudioSource.PlayClipAtPoint(GetClip(name), position);
	}

	public void PlayLooping3DSound(string name, Transform parent)
	{
		AudioSource source = parent.gameObject.AddComponent<AudioSource>();
		source.clip = GetClip(name);
		source.loop = true;
		source.mute = _mute;
		source.Play();
	}

	public void PlayOneShotSoundHud(string name)
	{
		_hud.PlayOneShot(GetClip(name));
	}

	public void PlayOneShotSoundGui(string name)
	{
		PlayOneShotSoundGui(name, 1f, false);
	}

	/// <summary>
	/// With skipIfPlaying set, nothing is played while the GUI source still plays a sound.
	/// </summary>
	public void PlayOneShotSoundGui(string name, float volume, bool skipIfPlaying)
	{
		if (skipIfPlaying && _gui.isPlaying)
		{
			return;
		}
		_gui.clip = GetClip(name);
		_gui.volume = volume;
		_gui.Play();
	}

	public void PlayMusic(string name)
	{
		_music.clip = GetClip(name);
		_currentMusic = name;
		_music.Play();
	}

	public void StopMusic()
	{
		_music.Stop();
	}

	/// <summary>
	/// The music the game data names for the current mission.
	/// </summary>
	public void StartMissionMusic()
	{
		string music = GlobalInGameData._pGameDataFacade != null ? GlobalInGameData._pGameDataFacade.GetMissionMusic(GlobalInGameData._pCurrentMission) : null;
		if (music == null)
		{
			Debug.LogWarning("SoundManager::StartMissionMusic - no music for " + GlobalInGameData._pCurrentMission);
			return;
		}
		PlayMusic(music);
	}
}
