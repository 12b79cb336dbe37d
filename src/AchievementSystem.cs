/*
 * Keeps named values as strings in one dictionary and reads them back as booleans, floats or
 * integers. Awake fills the dictionary from the stat elements of an XML text resource. LoadData
 * then overwrites entries from the saved statistics, and SaveData writes the whole dictionary
 * back.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The player's statistics: thresholds, level and star flags, with their starting values from the
/// stats data asset, saved to the statistics target.
/// </summary>
public class AchievementSystem : MonoBehaviour
{
	public static AchievementSystem Instance = null;

	public string statsData = "Data/stats";

	private Stats _stats = new Stats();

	public Stats stats
	{
		get { return _stats; }
	}

	public class Stats
	{
		internal Dictionary<string, string> _values = new Dictionary<string, string>();

		private string Get(string name)
		{
			string value;
			if (!_values.TryGetValue(name, out value))
			{
				Debug.LogWarning("AchievementSystem::Stats - unknown stat " + name);
				// An unknown name gives the empty string, which the getters below read as false or
				// zero.
				return string.Empty;
			}
			return value;
		}

		public bool GetStatBoolean(string name)
		{
			// Only the exact lowercase "true" counts; "True" or "1" read as false.
			return Get(name) == "true";
		}

		public void SetStatBoolean(string name, bool value)
		{
			_values[name] = value ? "true" : "false";
		}

		public float GetStatFloat(string name)
		{
			float value;
			// The invariant culture makes "1.5" parse the same under any locale; text that does
			// not parse gives 0.
			return float.TryParse(Get(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
		}

		public int GetStatInteger(string name)
		{
			int value;
			return int.TryParse(Get(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
	}

	void Awake()
	{
		Instance = this;
		TextAsset data = Resources.Load(statsData) as TextAsset;
		if (data == null)
		{
			Debug.LogError("AchievementSystem::Awake - no stats data at " + statsData);
			return;
		}
		foreach (XElement stat in XElement.Parse(data.text).Elements("stat"))
		{
			// A repeated name keeps its last value, and a missing value attribute stores null,
			// which reads as false or zero.
			_stats._values[(string)stat.Attribute("name")] = (string)stat.Attribute("value");
		}
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// The saved values replace the starting ones.
	/// </summary>
	public void LoadData()
	{
		foreach (KeyValuePair<string, string> kv in Facades<SaveDataFacade>.Instance.Load(GlobalDefines.GameDefines._cSaveTarget_Statistics))
		{
			// Saved names that the resource lacks are added as well.
			_stats._values[kv.Key] = kv.Value;
		}
	}

	public void SaveData()
	{
		Facades<SaveDataFacade>.Instance.Save(GlobalDefines.GameDefines._cSaveTarget_Statistics, _stats._values);
	}
}
