using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Runs the game and plays the player's part: one command a line on standard input.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Start();
		Host.Frame();
		string line;
		while (!Host.Quitting && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit")
				break;
			Execute(line);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// One command as a player types it: runs it, then a frame, then prints what the screen shows.
	/// </summary>
	public static void Execute(string line)
	{
		line = line.Trim();
		if (line.Length == 0)
			return;
		Console.WriteLine("> " + line);
		string error = Run(line.Split(new char[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries));
		if (error != null)
		{
			Console.WriteLine("error: " + error);
			return;
		}
		Host.Frame();
		Show();
	}

	private static string Run(string[] words)
	{
		string path = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "click":
			case "press":
			case "release":
				GameObject target = Find(path);
				if (target == null)
					return "no object at '" + path + "'";
				if (!target.activeInHierarchy)
					return "'" + path + "' is not active";
				if (words[0] == "press" || words[0] == "release")
					target.SendMessage("OnPress", words[0] == "press");
				else if (words.Length > 3)
					target.SendMessage(words[2], Find(words[3]) != null ? (object)Find(words[3]) : words[3]);
				else
					target.SendMessage(words.Length > 2 ? words[2] : "OnClick");
				return null;
			case "trigger":
				GameObject trigger = GameObject.Find(path);
				if (trigger == null)
					return "no scene object '" + path + "'";
				if (LevelScene.Rider == null)
					return "no rider";
				trigger.SendMessage("OnTriggerEnter", LevelScene.Rider);
				return null;
			case "wait":
				float seconds;
				if (!float.TryParse(path, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					return "bad seconds '" + path + "'";
				Host.Run(seconds);
				return null;
			case "pause":
			case "resume":
				Host.Pause(words[0] == "pause");
				return null;
			case "show":
				return null;
		}
		return "unknown command '" + words[0] + "'";
	}

	/// <summary>
	/// The object at a '/'-separated path of names below the UI root; name[i] is the i-th child of
	/// that name, [i] the i-th child.
	/// </summary>
	public static GameObject Find(string path)
	{
		if (!UI.instance)
			return null;
		Transform current = UI.instance.transform;
		foreach (string part in path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string name = part;
			int index = 0;
			int bracket = part.IndexOf('[');
			if (bracket >= 0)
			{
				name = part.Substring(0, bracket);
				if (!part.EndsWith("]") || !int.TryParse(part.Substring(bracket + 1, part.Length - bracket - 2), out index))
					return null;
			}
			Transform found = null;
			foreach (Transform child in current)
			{
				if ((name.Length == 0 || child.name == name) && index-- == 0)
				{
					found = child;
					break;
				}
			}
			if (found == null)
				return null;
			current = found;
		}
		return current.gameObject;
	}

	/// <summary>
	/// Prints each active panel's name, then the text of its active labels with their paths.
	/// </summary>
	private static void Show()
	{
		if (!UI.instance)
			return;
		foreach (Transform panel in UI.instance.transform)
		{
			if (!panel.gameObject.activeSelf || panel.GetComponent<UIPanel>() == null)
				continue;
			Console.WriteLine("[" + panel.name + "]");
			ShowLabels(panel, string.Empty);
		}
	}

	private static void ShowLabels(Transform parent, string path)
	{
		foreach (Transform child in parent)
		{
			if (!child.gameObject.activeSelf)
				continue;
			UILabel label = child.GetComponent<UILabel>();
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
				Console.WriteLine("  " + path + child.name + ": " + label.text);
			ShowLabels(child, path + child.name + "/");
		}
	}
}
