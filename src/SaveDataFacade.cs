using System.Collections.Generic;
using System.IO;
using DeepThought;
using UnityEngine;

/// <summary>
/// Keeps each save target as a file of "key=value" lines under Application.persistentDataPath,
/// named after the title's save key and the target.
/// </summary>
public class SaveDataFacade : Facade
{
	public static string TITLE_SAVE_KEY = "";

	public SaveDataFacade(Neuron parent, CreationParameters param) : base(parent, param)
	{
	}

	private static string PathOf(string target)
	{
		return Path.Combine(Application.persistentDataPath, TITLE_SAVE_KEY + "_" + target + ".sav");
	}

	public void Save(string target, Dictionary<string, string> data)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> kv in data)
		{
			lines.Add(kv.Key + "=" + kv.Value);
		}
		File.WriteAllLines(PathOf(target), lines.ToArray());
		Debug.Log("SaveDataFacade::Save - " + target + " saved");
	}

	/// <summary>
	/// The saved values of a target; empty when it was never saved.
	/// </summary>
	public Dictionary<string, string> Load(string target)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		if (!File.Exists(PathOf(target)))
		{
			return data;
		}
		foreach (string line in File.ReadAllLines(PathOf(target)))
		{
			int split = line.IndexOf('=');
			if (split > 0)
			{
				data[line.Substring(0, split)] = line.Substring(split + 1);
			}
		}
		return data;
	}
}
