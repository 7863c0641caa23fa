// The host's part of the game: loads MainMenu on the engine stand-in and turns typed commands into
// button clicks, text typing, trigger contacts and waiting. It holds no game logic.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public const string PrefsFile = "playerprefs.txt";

	public static void Main()
	{
		// Prefs are loaded before any scene is built, so the first scene's scripts already see the
		// saved values when they start.
		PlayerPrefs.Open(PrefsFile);
		Scenes.Register();
		Engine.LoadScene("MainMenu");
		// Runs Start on the new scene's scripts before the first command is read.
		Engine.Settle();
		string line;
		// Input ends at end of stream or at a "quit" line; blank lines and lines starting with #
		// are skipped.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			// A failing command prints its message and the loop goes on; exceptions thrown inside
			// scripts are printed by Engine.Call and do not reach here.
			try { Execute(line); }
			catch (Exception e) { Console.WriteLine("cannot: " + e.Message); }
		}
	}

	/// <summary>Carries out one command, then ends the frame.</summary>
	public static void Execute(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The text for "type" is every word after the path, so "type Panel/Name big farm" sets
		// "big farm".
		string rest = string.Join(" ", words.Skip(2));
		switch (words[0])
		{
			case "click":
				// "click Path Method [arg]": the optional fourth word goes through Argument,
				// becoming a float or an object.
				Active(words[1]).SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
				break;
			case "type":
				GameObject field = Active(words[1]);
				Toggle toggle = field.GetComponent<Toggle>();
				// A toggle is turned on only when the text is exactly "on"; any other text, or
				// none, turns it off.
				if (toggle) toggle.isOn = rest == "on";
				else (field.GetComponent<Text>() ?? throw new Exception(words[1] + " has no text")).text = rest;
				break;
			case "enter":
			case "stay":
			case "exit":
				Collider other = Active(words[2]).GetComponent<Collider>() ?? throw new Exception(words[2] + " has no collider");
				// The message name comes from the command, so "enter" gives "OnTriggerEnter"; it
				// goes to words[1] with the collider of words[2].
				Active(words[1]).SendMessage("OnTrigger" + char.ToUpper(words[0][0]) + words[0].Substring(1), other);
				break;
			case "wait":
				// Parsed with the invariant culture; Engine.Run splits it into 0.02 s frames, so
				// "wait 1" runs 50 frames.
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "show":
				if (words.Length > 1) Show(Find(words[1]));
				else
				{
					Console.WriteLine("scene: " + Engine.SceneName);
					foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy && TextOf(g) != null))
						Console.WriteLine(g.name + ": " + TextOf(g));
				}
				break;
			default:
				throw new Exception("unknown command " + words[0]);
		}
		// Each command ends the frame, so a scene load it asked for takes place before the next
		// command is read.
		Engine.Settle();
	}

	static object Argument(string word)
	{
		float number;
		// "3" is passed as 3f; any word that is not a number must name an object, or the command
		// fails.
		if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return number;
		return Find(word);
	}

	static GameObject Find(string path)
	{
		return Engine.Lookup(path) ?? throw new Exception("no object " + path);
	}

	static GameObject Active(string path)
	{
		GameObject g = Find(path);
		if (!g.activeInHierarchy) throw new Exception(path + " is inactive");
		return g;
	}

	static string TextOf(GameObject g)
	{
		Text text = g.GetComponent<Text>();
		TextMesh mesh = g.GetComponent<TextMesh>();
		// A UI Text wins over a TextMesh; with neither the result is null, which keeps the object
		// out of the plain "show" listing.
		return text ? text.text : mesh ? mesh.text : null;
	}

	static void Show(GameObject g)
	{
		Console.WriteLine(g.name + ": active " + g.activeInHierarchy + ", text " + (TextOf(g) ?? "-") +
			", position " + g.transform.position + ", localScale " + g.transform.localScale);
	}
}
