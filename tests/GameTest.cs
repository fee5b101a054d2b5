using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine with its own save folder and the example's scenes, and drives
/// them with the host's pointer and frame loop; what is printed (sounds, Skillz) is kept in Out.
/// </summary>
public abstract class GameTest : IDisposable
{
	/// <summary>Seed 7 deals 6c Kh Td 2d 6d, then Tc 2h Ah, Qc Qd 7d, As 7h 3d, Ks 6h Jd.</summary>
	protected const int SEED = 7;
	protected static readonly string[][] FANTASY = {
		new[] { "Deal0 Top", "Deal1 Bottom", "Deal2 Middle", "Deal3 Middle", "Deal4 Middle" },
		new[] { "Deal2 Bottom", "Deal3 Bottom" }, new[] { "Deal1 Top", "Deal2 Top" },
		new[] { "Deal2 Bottom", "Deal3 Middle" }, new[] { "Deal2 Bottom", "Deal3 Middle" } };
	/// <summary>As FANTASY but Q-high on top: 0 + diamond flush 8 + heart flush 4 + 3 = 15.</summary>
	protected static readonly string[][] VALID = { FANTASY[0], FANTASY[1], new[] { "Deal1 Top", "Deal3 Top" }, FANTASY[3], FANTASY[4] };
	/// <summary>Pair of queens in the middle over a pair of tens at the bottom.</summary>
	protected static readonly string[][] FOUL = {
		new[] { "Deal0 Bottom", "Deal1 Bottom", "Deal2 Bottom", "Deal3 Middle", "Deal4 Middle" },
		new[] { "Deal1 Bottom", "Deal2 Bottom" }, new[] { "Deal1 Middle", "Deal2 Middle" },
		new[] { "Deal1 Middle", "Deal2 Top" }, new[] { "Deal1 Top", "Deal2 Top" } };

	protected readonly StringWriter Out = new StringWriter();
	readonly TextWriter m_console = Console.Out;
	readonly string m_saveDir = Directory.CreateTempSubdirectory().FullName;

	protected GameTest()
	{
		Utils.s_bIsSkillZGame = false;
		Application.persistentDataPath = m_saveDir;
		Console.SetOut(Out);
		Scenes.Register();
		UnityEngine.Random.InitState(SEED);
		OpenMenu();
	}

	public void Dispose()
	{
		Console.SetOut(m_console);
		Directory.Delete(m_saveDir, true);
	}

	/// <summary>Starts the program again on the same save folder.</summary>
	protected static void OpenMenu()
	{
		Engine.Reset();
		SceneManager.LoadScene(0);
		Engine.Frame();
	}

	protected static string SavePath { get { return Directory.GetFiles(Application.persistentDataPath).Single(); } }
	/// <summary>Version, best score (8 bytes), tutorial finished, sound on, played one game.</summary>
	protected static byte[] Saved { get { return File.ReadAllBytes(SavePath); } }

	protected static bool Click(string name)
	{
		bool bTaken = Pointer.Click(name);
		Engine.Frame();
		return bTaken;
	}

	protected static bool Drag(string card, string row)
	{
		bool bTaken = Pointer.Drag(card, row == "none" ? null : row);
		Engine.Frame();
		return bTaken;
	}

	protected static void Hold(string name, bool bDown)
	{
		Assert.True(Scenes.Hold(name, bDown), name);
		Engine.Frame();
	}

	protected static void Wait(float seconds) { Engine.Run(seconds); }

	/// <summary>What the screen shows for that object, or null when it shows nothing.</summary>
	protected static string Seen(string name)
	{
		string line = Scenes.Show().Split('\n').FirstOrDefault(l => l.StartsWith(name + ":"));
		return line == null ? null : line.Substring(name.Length + 1).Trim();
	}

	protected static string[] Row(string row, int slots)
	{
		return Enumerable.Range(0, slots).Select(i => Seen(row + i)).ToArray();
	}

	/// <summary>Opens a solo game, skips the tutorial and waits for the first hand.</summary>
	protected static void StartSolo()
	{
		Click("Play");
		Click("Skip");
		Wait(3);
	}

	protected static void Place(string[] moves)
	{
		foreach (string move in moves)
			Assert.True(Drag(move.Split(' ')[0], move.Split(' ')[1]), move);
	}

	/// <summary>Plays each hand and presses Set, waiting for the next deal.</summary>
	protected static void Play(string[][] hands)
	{
		foreach (string[] hand in hands)
		{
			Place(hand);
			Assert.True(Click("Set"));
			Wait(2.5f);
		}
	}
}
