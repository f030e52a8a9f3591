/*
 * Drives the game from standard input: it registers the showroom and fight scenes, loads the scene
 * named by the first argument (VulcShowroom when there is none) and runs one frame, then passes
 * each trimmed input line to Run until input ends. Each input command runs one Host.Frame right
 * after its host call, so its effect shows at once.
 */
using System;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game scripts: registers the scenes, loads the first one and runs frames on typed commands.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		ShowroomScenes.Register();
		FightScenes.Register();
		Host.LoadScene(args.Length > 0 ? args[0] : "VulcShowroom");
		Host.Frame();
		string line;
		while ((line = Console.ReadLine()) != null) {
			Run(line.Trim());
		}
	}

	public static void Run(string line) {
		// Because Main trims each line first, indented lines starting with '#' are skipped as
		// comments too.
		if (line.StartsWith("#")) {
			return;
		}
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		// Example: "wait 0.5" gives command "wait" and argument "0.5"; a line with no space gives
		// an empty argument.
		string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (command) {
		case "wait":
			float seconds;
			// The invariant culture makes "0.5" parse the same on any locale; "0,5" is rejected
			// and reported.
			if (float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) {
				Host.Wait(seconds);
			} else {
				Console.WriteLine("wait takes a number of seconds: " + argument);
			}
			break;
		case "press":
			Host.KeyDown(argument);
			Host.Frame();
			break;
		case "release":
			Host.KeyUp(argument);
			Host.Frame();
			break;
		case "click":
			Host.Click(argument);
			Host.Frame();
			break;
		case "type":
			Host.Type(argument);
			Host.Frame();
			break;
		case "touch":
			Host.Touch(argument);
			Host.Frame();
			break;
		case "screen":
			Console.WriteLine("--- screen (" + Application.loadedLevelName + ")");
			Console.WriteLine(Host.Screenshot());
			Console.WriteLine("---");
			break;
		case "objects":
			foreach (GameObject go in Host.Objects()) {
				// Only root objects are listed; children are skipped.
				if (go.transform.parent == null) {
					Console.WriteLine(go.name + " " + go.transform.position);
				}
			}
			break;
		case "scene":
			Host.LoadScene(argument);
			Host.Frame();
			break;
		// A blank line, empty after trimming, is ignored rather than reported as unknown.
		case "":
			break;
		default:
			Console.WriteLine("unknown command: " + command);
			break;
		}
	}
}
