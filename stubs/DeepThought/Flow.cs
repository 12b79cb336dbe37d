// Stand-in for the in-house application framework's screen flow: named locations, each with its
// view, its dock and its named links, loaded from a flow asset; following a link or going back
// changes the location and tells the registered targets.
using System.Collections.Generic;
using System.Xml.Linq;
using DeepThought;
using UnityEngine;

public class FlowFacade : Facade
{
	public class Location
	{
		public string name;
		public string view;
		public string dock;
		public readonly Dictionary<string, string> links = new Dictionary<string, string>();
	}

	readonly Dictionary<string, Location> _locations = new Dictionary<string, Location>();
	readonly List<string> _history = new List<string>();
	readonly List<GUILayoutFacade> _targets = new List<GUILayoutFacade>();
	string _start;

	public FlowFacade(Neuron parent, CreationParameters param) : base(parent, param) { }

	public string CurrentLocation { get; private set; }
	public string PreviousLocation { get; private set; }

	/// <summary>
	/// Reads the flow: &lt;flow start="A"&gt;&lt;location name="A" view="Views/A" dock="Menu"&gt;
	/// &lt;link name="Next" to="B"/&gt;&lt;/location&gt;...&lt;/flow&gt;.
	/// </summary>
	public void Load(string xml)
	{
		XElement flow = XElement.Parse(xml);
		_start = (string)flow.Attribute("start");
		foreach (XElement e in flow.Elements("location"))
		{
			Location l = new Location();
			l.name = (string)e.Attribute("name");
			l.view = (string)e.Attribute("view");
			l.dock = (string)e.Attribute("dock") ?? "Menu";
			foreach (XElement link in e.Elements("link")) l.links[(string)link.Attribute("name")] = (string)link.Attribute("to");
			_locations[l.name] = l;
		}
	}

	public Location GetLocation(string name)
	{
		Location l;
		return name != null && _locations.TryGetValue(name, out l) ? l : null;
	}

	public void AddLocationChangeTarget(GUILayoutFacade target)
	{
		if (target != null && !_targets.Contains(target)) _targets.Add(target);
	}

	public void GoToStart() { ChangeLocation(_start, true); }

	/// <summary>A link named at the current location, else the location of that name.</summary>
	public void FollowLink(string linkName)
	{
		Location here = GetLocation(CurrentLocation);
		string to;
		if (here == null || !here.links.TryGetValue(linkName, out to)) to = linkName;
		if (GetLocation(to) == null)
		{
			Debug.LogWarning("FlowFacade::FollowLink - no link or location " + linkName + " from " + CurrentLocation);
			return;
		}
		ChangeLocation(to, true);
	}

	/// <summary>Back to the location before this one.</summary>
	public void GoBack(string unused)
	{
		if (_history.Count == 0)
		{
			Debug.LogWarning("FlowFacade::GoBack - nowhere to go back to from " + CurrentLocation);
			return;
		}
		string to = _history[_history.Count - 1];
		_history.RemoveAt(_history.Count - 1);
		ChangeLocation(to, false);
	}

	void ChangeLocation(string to, bool remember)
	{
		if (remember && CurrentLocation != null) _history.Add(CurrentLocation);
		PreviousLocation = CurrentLocation;
		CurrentLocation = to;
		Debug.Log("FlowFacade - location " + PreviousLocation + " -> " + CurrentLocation);
		foreach (GUILayoutFacade target in _targets.ToArray()) target.OnLocationChange(PreviousLocation, CurrentLocation);
	}
}

/// <summary>Loads its flow asset into the FlowFacade and goes to the flow's start.</summary>
public class FlowLoader : MonoBehaviour
{
	public string flowData = "Data/flow";

	public void Initialise()
	{
		TextAsset data = Resources.Load(flowData) as TextAsset;
		if (data == null)
		{
			Debug.LogError("FlowLoader::Initialise - no flow data at " + flowData);
			return;
		}
		Facades<FlowFacade>.Instance.Load(data.text);
	}

	public void SetStartLocation()
	{
		Facades<FlowFacade>.Instance.GoToStart();
	}
}
