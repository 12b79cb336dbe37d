// The start: plays the engine's part for the game. It loads the start scene, runs frames at 30
// fps, and reads typed input, one command a line:
//   click NAME     a click on the element NAME of the current screen
//   key            any key
//   wait SECONDS   lets the game run
//   quit           ends the program
// A click or a key is followed by 0.2 s of frames. After each command it prints the current location and what the screen shows. The first argument,
// if given, is the folder for saved files (else ./saves); --logs echoes the game's log to stderr.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		List<string> rest = new List<string>(args);
		Host.EchoLogs = rest.Remove("--logs");
		Host.Reset();
		Host.SetSaveFolder(rest.Count > 0 ? rest[0] : Path.Combine(Directory.GetCurrentDirectory(), "saves"));

		UnityEngine.Object.Instantiate(Resources.Load("Scenes/Start"));
		Host.Step();
		Print();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			float seconds;
			switch (words[0])
			{
				case "quit":
					return 0;
				case "click":
					if (words.Length < 2 || !Facades<GUILayoutFacade>.Instance.Click(words[1]))
					{
						Console.WriteLine("(nothing to click called " + (words.Length < 2 ? "" : words[1]) + ")");
					}
					Host.Run(0.2f);
					break;
				case "key":
					Host.PressAnyKey();
					Host.Run(0.2f);
					break;
				case "wait":
					if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					{
						Console.WriteLine("(wait takes a number of seconds)");
						continue;
					}
					Host.Run(seconds);
					break;
				default:
					Console.WriteLine("(commands: click NAME, key, wait SECONDS, quit)");
					continue;
			}
			Print();
		}
		return 0;
	}

	static void Print()
	{
		Console.WriteLine("location: " + Facades<FlowFacade>.Instance.CurrentLocation);
		foreach (KeyValuePair<string, string> element in Facades<GUILayoutFacade>.Instance.Describe())
		{
			Console.WriteLine("  " + element.Key + (element.Value.Length > 0 ? ": " + element.Value : ""));
		}
	}
}
