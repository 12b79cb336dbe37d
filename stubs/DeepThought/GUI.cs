// Stand-in for the in-house application framework's GUI layer. A view is a prefab whose root holds
// a GUIEd_Screen and the screen's controller, and whose elements each hold a GUIEd_Object. The
// layout facade shows the view of each new location, gives every element its runtime GUIObject in
// the view's dock, and turns a click from the host into the screen's button messages. Nothing is
// drawn: the host reads the names and texts of what the screen shows.
using System;
using System.Collections.Generic;
using DeepThought;
using UnityEngine;

public class GUILayoutFacade : Facade
{
	readonly Dictionary<string, GameObject> _views = new Dictionary<string, GameObject>();
	GameObject _shown;

	public GUILayoutFacade(Neuron parent, CreationParameters param) : base(parent, param) { }

	/// <summary>The view of the current location, if it has one.</summary>
	public GameObject CurrentView { get { return _shown; } }

	public void OnLocationChange(string from, string to)
	{
		if (_shown != null)
		{
			_shown.SendMessage("OnScreenDeactivated", SendMessageOptions.DontRequireReceiver);
			_shown.SetActive(false);
			_shown = null;
		}
		FlowFacade.Location location = Facades<FlowFacade>.Instance.GetLocation(to);
		if (location == null || string.IsNullOrEmpty(location.view))
		{
			return;
		}
		GameObject view;
		if (!_views.TryGetValue(location.view, out view) || view == null)
		{
			GameObject prefab = Resources.Load(location.view) as GameObject;
			if (prefab == null)
			{
				Debug.LogError("GUILayoutFacade::OnLocationChange - no view " + location.view + " for " + to);
				return;
			}
			view = (GameObject)UnityEngine.Object.Instantiate(prefab);
			Neuron dock = GetDock(location.dock) ?? new Neuron(this, new CreationParameters { name = location.dock });
			foreach (GUIEd_Object element in view.GetComponentsInChildren<GUIEd_Object>(true))
			{
				element._object = new GUIObject(dock, element);
			}
			_views[location.view] = view;
		}
		_shown = view;
		view.SetActive(true);
		view.SendMessage("OnScreenActivated", SendMessageOptions.DontRequireReceiver);
		view.SendMessage("OnLocationChange", new string[] { from, to }, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The neuron holding, by name, the GUIObjects of the views placed in that dock.</summary>
	public Neuron GetDock(string name) { return tryGetChild(name); }

	public void ToggleFullscreen() { Screen.fullScreen = !Screen.fullScreen; }

	#region Host
	GUIEd_Object Find(string elementName)
	{
		if (_shown == null) return null;
		foreach (GUIEd_Object e in _shown.GetComponentsInChildren<GUIEd_Object>())
		{
			if (e.gameObject.name == elementName) return e;
		}
		return null;
	}

	static bool Clickable(GUIEd_Object element)
	{
		if (string.IsNullOrEmpty(element.handler)) return false;
		for (GUIEd_Object e = element; e != null; e = e.parent)
		{
			if (!e.isInteractive || !e.gameObject.activeInHierarchy) return false;
		}
		return true;
	}

	/// <summary>
	/// Host: a click on an element of the current screen. When it and its parents are active and
	/// interactive, the screen gets OnButtonPress, OnButtonRelease and the element's handler.
	/// </summary>
	public bool Click(string elementName)
	{
		GUIEd_Object element = Find(elementName);
		if (element == null || !Clickable(element)) return false;
		GameObject screen = _shown;
		screen.SendMessage("OnButtonPress", SendMessageOptions.DontRequireReceiver);
		screen.SendMessage("OnButtonRelease", SendMessageOptions.DontRequireReceiver);
		screen.SendMessage(element.handler, element, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>Host: the name and shown text of each element the current screen shows.</summary>
	public List<KeyValuePair<string, string>> Describe()
	{
		List<KeyValuePair<string, string>> shown = new List<KeyValuePair<string, string>>();
		if (_shown == null) return shown;
		foreach (GUIEd_Object e in _shown.GetComponentsInChildren<GUIEd_Object>())
		{
			string name = e.gameObject.name + (Clickable(e) ? " [button]" : "");
			shown.Add(new KeyValuePair<string, string>(name, e.ShownText()));
		}
		return shown;
	}
	#endregion
}

/// <summary>On the root of every view: the localisation root its elements' text ids are read under.</summary>
public class GUIEd_Screen : MonoBehaviour
{
	public string localisationRoot = "";
}

public interface IGUIAnchor
{
}

public class GUIRect
{
	public float xoffset;
	public float yoffset;
	public float width;
	public float height;
}

[Serializable]
public class FontPack
{
	public string name;
}

public static class GUIFont
{
	static FontPack[] _fonts;

	public static void StaticInitialise(int fontSize, FontPack[] fonts)
	{
		_fonts = fonts;
	}
}

/// <summary>An element of a view, as set in the view's data.</summary>
public class GUIEd_Object : MonoBehaviour
{
	public string textid = "";
	public Texture image;
	public Color topLeft = Color.white;
	public Color topRight = Color.white;
	public Color bottomLeft = Color.white;
	public Color bottomRight = Color.white;
	public float xoffset;
	public float yoffset;
	public GUIEd_Object parent;
	public bool isInteractive = true;
	/// <summary>The message the screen gets when this element is clicked.</summary>
	public string handler = "";

	[NonSerialized]
	public GUIObject _object;

	public string _pOverrideLocalisationRoot { get; set; }

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	/// <summary>The renderer would read the corner colours again; there is none here.</summary>
	public void PollVertexColors()
	{
	}

	/// <summary>The text id looked up under the screen's or the override localisation root, else the id itself.</summary>
	public string ShownText()
	{
		if (string.IsNullOrEmpty(textid)) return "";
		string root = _pOverrideLocalisationRoot;
		if (root == null)
		{
			for (Transform t = transform; t != null && root == null; t = t.parent)
			{
				GUIEd_Screen screen = t.GetComponent<GUIEd_Screen>();
				if (screen != null) root = screen.localisationRoot;
			}
		}
		LocalisationFacade localisation = Facades<LocalisationFacade>.Instance;
		string text = localisation != null ? localisation.GetStringOrEmpty(string.IsNullOrEmpty(root) ? textid : root + "/" + textid) : "";
		return text.Length > 0 ? text : textid;
	}

	public void OnPlayAnimation(float speed)
	{
		if (animation != null) animation.Play(speed);
	}
	public float OnGetAnimParametric() { return animation != null ? animation.normalizedTime : 0f; }
	public bool OnGetAnimPlaying() { return animation != null && animation.isPlaying; }
	public void OnRewindAnimation() { if (animation != null) animation.Rewind(); }
	public void OnStopAnimation() { if (animation != null) animation.Stop(); }
}

/// <summary>The runtime side of a GUIEd_Object, a neuron in its view's dock.</summary>
public class GUIObject : Neuron
{
	public class ImageData
	{
		public bool initialised;
		public void Initialise(bool force) { initialised = true; }
	}

	readonly GUIEd_Object _monoObject;

	public GUIObject(Neuron dock, GUIEd_Object monoObject) : base(dock, new CreationParameters { name = monoObject.gameObject.name })
	{
		_monoObject = monoObject;
		bounds = new GUIRect { xoffset = monoObject.xoffset, yoffset = monoObject.yoffset };
	}

	public GUIEd_Object monoObject { get { return _monoObject; } }
	public GUIRect bounds;
	public float alphaInShader = 1f;
	public ImageData imageData;

	public bool active
	{
		get { return _monoObject.gameObject.activeSelf; }
		set { _monoObject.gameObject.SetActive(value); }
	}
	public bool interactive
	{
		get { return _monoObject.isInteractive; }
		set { _monoObject.isInteractive = value; }
	}
	/// <summary>The text id the element shows.</summary>
	public string guiText
	{
		get { return _monoObject.textid; }
		set { _monoObject.textid = value; }
	}

	/// <summary>Tells the element a property changed: the bounds go back to its offsets.</summary>
	public void onChange(string property)
	{
		if (property == "bounds")
		{
			_monoObject.xoffset = bounds.xoffset;
			_monoObject.yoffset = bounds.yoffset;
		}
	}

	public void SetImageAsset(Texture texture) { _monoObject.image = texture; }
	public void CheckForImageData() { if (imageData == null) imageData = new ImageData(); }
}

/// <summary>An event set in a scene object's data: a method of a neuron, by path, with an argument.</summary>
[Serializable]
public class GUIEd_Event
{
	public string target = "";
	public string method = "";
	public string argument = "";

	/// <summary>The Synapse XML of an event of this name performing these actions.</summary>
	public static string GetEventXml(string name, GUIEd_Event[] events)
	{
		System.Xml.Linq.XElement synapse = new System.Xml.Linq.XElement("Synapse", new System.Xml.Linq.XAttribute("name", name));
		if (events != null)
		{
			foreach (GUIEd_Event e in events)
			{
				synapse.Add(new System.Xml.Linq.XElement("action",
					new System.Xml.Linq.XAttribute("target", e.target),
					new System.Xml.Linq.XAttribute("method", e.method),
					new System.Xml.Linq.XAttribute("arg", e.argument)));
			}
		}
		return synapse.ToString();
	}
}
