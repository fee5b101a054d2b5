// The example host, the start of the program: it does Unity's part for the scripts of src/. It
// loads the menu, then takes typed commands, one a line, each followed by one frame (see README).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0)
			UnityEngine.Random.InitState(int.Parse(args[0]));
		Scenes.Register();
		SceneManager.LoadScene(0);
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0 && !Command(words))
				Console.WriteLine("commands: click NAME, press NAME, release NAME, drag CARD Top|Middle|Bottom|Deal|none, wait S, show, quit");
			Engine.Frame();
		}
	}

	/// <summary>Carries out one command; false when it is not one.</summary>
	static bool Command(string[] w)
	{
		float seconds;
		if (w[0] == "show" && w.Length == 1)
			Console.Write(Scenes.Show());
		else if (w[0] == "click" && w.Length == 2)
			Pointer.Click(w[1]);
		else if ((w[0] == "press" || w[0] == "release") && w.Length == 2)
			Scenes.Hold(w[1], w[0] == "press");
		else if (w[0] == "drag" && w.Length == 3)
			Pointer.Drag(w[1], w[2] == "none" ? null : w[2]);
		else if (w[0] == "wait" && w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			Engine.Run(seconds);
		else
			return false;
		return true;
	}
}
