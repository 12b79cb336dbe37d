// Stand-ins for the in-house framework's services: localisation strings from a strings asset per
// language folder; the analytics service (it logs each event with the data set so far); the sign-in
// service (there is no account service here: the user stays signed out); and the video player
// (there is no decoder: a started movie ends on the next frame).
using System.Collections.Generic;
using System.Text;
using DeepThought;
using UnityEngine;

public class LocalisationFacade : Facade
{
	Neuron _strings;
	string _language = "EN_UK";

	public LocalisationFacade(Neuron parent, CreationParameters param) : base(parent, param) { }

	/// <summary>The language folder the strings come from, Localisation/LANGUAGE/strings.</summary>
	public string language
	{
		get { return _language; }
		set { _language = value; _strings = null; }
	}

	public string GetStringOrEmpty(string path)
	{
		if (_strings == null)
		{
			TextAsset data = Resources.Load("Localisation/" + _language + "/strings") as TextAsset;
			_strings = data != null ? Neuron.Build(null, System.Xml.Linq.XElement.Parse(data.text)) : new Neuron(null, null);
		}
		Neuron n = _strings.getNeuron(path);
		return n != null ? n.Text : string.Empty;
	}
}

public class TrackingFacade : Facade
{
	readonly SortedDictionary<string, string> _data = new SortedDictionary<string, string>();

	public TrackingFacade(Neuron parent, CreationParameters param) : base(parent, param) { }

	public void setMetricData(string key, string value) { _data[key] = value; }

	public void LogCustomMetric(string name)
	{
		StringBuilder text = new StringBuilder("TrackingFacade::LogCustomMetric - " + name);
		foreach (KeyValuePair<string, string> kv in _data) text.Append(" " + kv.Key + "=" + kv.Value);
		Debug.Log(text.ToString());
	}
}

public class UserAccountFacade : Facade
{
	public UserAccountFacade(Neuron parent, CreationParameters param) : base(parent, param) { }

	public bool isSignedIn { get; protected set; }

	public virtual void SignIn() { Debug.Log("UserAccountFacade::SignIn - there is no account service here; the user stays signed out."); }
	public virtual void SaveState() { Debug.Log("UserAccountFacade::SaveState - there is no account service here."); }
	public virtual void CheckSignIn() { Debug.Log("UserAccountFacade::CheckSignIn - there is no account service here; the user is not signed in."); }
}

public class StreamingVideo : MonoBehaviour
{
	static StreamingVideo _instance;
	System.Action _onFinished;
	bool _playing;
	string _url;

	public static StreamingVideo Instance
	{
		get
		{
			if (_instance == null) _instance = new GameObject("StreamingVideo").AddComponent<StreamingVideo>();
			return _instance;
		}
	}

	public void setMovieUrl(string movieUrl, bool play, System.Action onFinished)
	{
		_url = movieUrl;
		_onFinished = onFinished;
		_playing = play;
	}

	/// <summary>Hiding the player stops the movie.</summary>
	public void setVisiblity(bool visible)
	{
		if (!visible) _playing = false;
	}

	void Update()
	{
		if (!_playing) return;
		_playing = false;
		Debug.Log("StreamingVideo - no decoder here; " + _url + " ends at once.");
		if (_onFinished != null) _onFinished();
	}
}
