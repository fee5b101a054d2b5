// Stand-in for the Skillz SDK, a tournament service that can't be had here: not the SDK, only the
// members the game calls. A match is local: it draws from its own generator and tells the game
// through the "SkillzDelegate" object, as the SDK does.
using System;
using UnityEngine;

public static class Skillz
{
	static bool s_bMatchInProgress;
	static System.Random s_random = new System.Random();

	/// <summary>The match's generator.</summary>
	public static class Random
	{
		/// <summary>max is exclusive.</summary>
		public static int Range(int min, int max) { return s_random.Next(min, max); }
	}

	/// <summary>Starts a match with a newly seeded generator.</summary>
	public static void Launch()
	{
		s_bMatchInProgress = true;
		s_random = new System.Random();
		Tell("SkillzMatchStarted");
	}

	public static bool IsMatchInProgress() { return s_bMatchInProgress; }

	public static void ReportScore(int score)
	{
		Console.WriteLine("Skillz: score " + score + " reported");
		EndMatch();
	}

	public static void AbortMatch()
	{
		Console.WriteLine("Skillz: match aborted");
		EndMatch();
	}

	static void EndMatch()
	{
		s_bMatchInProgress = false;
		Tell("SkillzExited");
	}

	static void Tell(string message)
	{
		GameObject receiver = GameObject.Find("SkillzDelegate");
		if (receiver != null)
			receiver.SendMessage(message);
	}
}
