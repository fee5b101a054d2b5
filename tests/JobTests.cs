/*
 * Drives the example's scenes end to end, one fact per job. Each starts from GameTest's fresh menu
 * on seed 7, acts through Click, Drag, Hold and Wait, and checks what Seen and Row read off the
 * screen, the bytes of the save file and the lines printed to Out. Wait advances the frame loop,
 * so an assertion placed after a given wait checks the state the game has reached at that point in
 * its animations. The FANTASY, VALID and FOUL move lists name deal slots rather than cards, so
 * they also fit a Skillz deal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>One test a job of JOBS.md, played through the example's scenes.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void MainMenuLoadsTheSaveAndShowsBestScoreOnceOneGameWasPlayed()
	{
		// The menu plays its jingle on open. A fresh save holds version 4, sound on and nothing
		// else, so no best score shows until byte 11 marks a played game.
		Assert.Contains("sound: jingle", Out.ToString());
		Assert.Equal(new byte[] { 4, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0 }, Saved);
		Assert.Equal("sound-on [button]", Seen("Sound"));
		Assert.Null(Seen("BestScoreValue"));

		// Saved returns a new array on each read, so edits to other only matter once written back.
		byte[] other = Saved;
		// A save with version 3 is thrown away: even with best 99 and the played flag set, the
		// menu rewrites the default bytes and shows no best score.
		other[0] = 3;
		other[1] = 99;
		other[11] = 1;
		File.WriteAllBytes(SavePath, other);
		OpenMenu();
		Assert.Equal(new byte[] { 4, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0 }, Saved);
		Assert.Null(Seen("BestScoreValue"));

		// With version 4 the same bytes load: best 99 shows because byte 11 is still 1, and byte
		// 10 at 0 starts the menu with sound off.
		other[0] = 4;
		other[10] = 0;
		File.WriteAllBytes(SavePath, other);
		OpenMenu();
		Assert.Equal("\"99\"", Seen("BestScoreValue"));
		Assert.Equal("sound-off [button]", Seen("Sound"));
	}

	[Fact]
	public void SoundTogglesIsSavedAndSilencesClips()
	{
		// Toggling writes byte 10 at once. Clearing Out before the game proves that no clip line
		// is printed while sound is off.
		Click("Sound");
		Assert.Equal("sound-off [button]", Seen("Sound"));
		Assert.Equal(0, Saved[10]);
		Out.GetStringBuilder().Clear();
		StartSolo();
		Assert.DoesNotContain("sound:", Out.ToString());
		Assert.Equal("sound-off [button]", Seen("Sound"));

		// The toggle is still reachable in the game scene, and turning it back on makes the next
		// pick print again.
		Click("Sound");
		Assert.Equal("sound-on [button]", Seen("Sound"));
		Assert.Equal(1, Saved[10]);
		Drag("Deal0", "Top");
		Assert.Contains("sound: pick", Out.ToString());
	}

	[Fact]
	public void PlayOpensTheGameAndStartsANewOne()
	{
		// The game opens before the tutorial is skipped, with Set disabled and no Replay. The deal
		// then matches the first five cards seed 7 gives.
		Click("Play");
		Assert.Null(Seen("Play"));
		Assert.Equal("set [button, disabled]", Seen("Set"));
		Assert.Null(Seen("Replay"));
		Click("Skip");
		Wait(3);
		Assert.Equal(new[] { "6c", "Kh", "Td", "2d", "6d" }, Row("Deal", 5));
	}

	[Fact]
	public void TutorialRunsItsSixStepsOnceAndHoldsTheGame()
	{
		// The first two steps advance on Next. The third step then holds the game, so three more
		// seconds bring no deal until it is dismissed.
		Click("Play");
		foreach (string step in new[] { Utils.s_tutorial01, Utils.s_tutorial02 })
		{
			Assert.Equal("\"" + step + "\"", Seen("TutorialText"));
			Click("Next");
			Wait(1);
		}
		Wait(3);
		Assert.Null(Seen("Deal0"));
		Assert.Equal("\"" + Utils.s_tutorial03 + "\"", Seen("TutorialText"));
		Click("Next");
		Wait(3);
		Assert.Null(Seen("TutorialText"));
		// Step four appears once the first five cards are placed, and after its Next the Set
		// button flashes until pressed.
		Place(VALID[0]);
		Wait(0.5f);
		Assert.Equal("\"" + Utils.s_tutorial04 + "\"", Seen("TutorialText"));
		Click("Next");
		Wait(0.35f);
		Assert.Equal("set-flash [button]", Seen("Set"));
		Click("Set");
		Wait(0.5f);
		Assert.Equal("set [button, disabled]", Seen("Set"));
		Assert.Equal("\"" + Utils.s_tutorial05 + "\"", Seen("TutorialText"));
		// Step five also holds the next deal: Deal1 stays empty until Next.
		Wait(2);
		Assert.Null(Seen("Deal1"));
		Click("Next");
		Wait(2.5f);
		// Hands one to three play normally. After the last Set, step six replaces Skip, and
		// VALID's total of 15 waits for its Next, when byte 9 records the finished tutorial.
		Play(VALID.Skip(1).Take(3).ToArray());
		Place(VALID[4]);
		Click("Set");
		Wait(0.5f);
		Assert.Equal("\"" + Utils.s_tutorial06 + "\"", Seen("TutorialText"));
		Assert.Null(Seen("Skip"));
		Wait(4);
		Assert.Null(Seen("TotalScoreValue"));
		Click("Next");
		Wait(4);
		Assert.Equal("\"15\"", Seen("TotalScoreValue"));
		Assert.Equal(1, Saved[9]);

		// A second Play finds the tutorial done and deals directly.
		Click("Back");
		Click("Play");
		Assert.Null(Seen("TutorialText"));
		Wait(3);
		Assert.NotNull(Seen("Deal4"));
	}

	[Fact]
	public void DealingTurnsFiveThenFourHandsOfThreeFromOneDeck()
	{
		Click("Play");
		Click("Skip");
		// At 1.3 s only two cards are out and face down, so the first deal is staggered; by 3 s
		// all five are turned.
		Wait(1.3f);
		Assert.Equal(new[] { "back", "back", null, null, null }, Row("Deal", 5));
		Wait(1.7f);
		List<string> dealt = Row("Deal", 5).ToList();
		Assert.DoesNotContain(null, dealt);
		// Each later round fills only slots 1 to 3, leaving Deal0 and Deal4 empty.
		foreach (string[] hand in VALID.Take(4))
		{
			Place(hand);
			Click("Set");
			Wait(2.2f);
			Assert.Null(Seen("Deal0"));
			Assert.Null(Seen("Deal4"));
			dealt.AddRange(Row("Deal", 4).Skip(1));
		}
		// 5 + 4 × 3 = 17 cards, all face up and all distinct, so every round draws from the same
		// deck without repeats.
		Assert.DoesNotContain("back", dealt);
		Assert.Equal(17, dealt.Distinct().Count());
	}

	[Fact]
	public void CardsGoToTheFirstFreeSlotOrBackToTheDealAndLockOnSet()
	{
		Click("Play");
		Click("Skip");
		Wait(1.3f);
		// A drag during the deal animation is refused.
		Assert.False(Drag("Deal0", "Top"));
		Wait(1.7f);
		// The fourth drag is taken, but Top is full, so 2d returns to the deal's first free slot,
		// Deal0.
		Place(new[] { "Deal0 Top", "Deal1 Top", "Deal2 Top", "Deal3 Top" });
		Assert.Equal(new[] { "6c", "Kh", "Td" }, Row("Top", 3));
		Assert.Equal(new[] { "2d", null, null, null, "6d" }, Row("Deal", 5));
		// A dropped card returns to the first free deal slot (Kh to Deal1). Cards move between
		// rows (Td to Middle0), and Top does not shift 6c to close the gap. Dropping 6d on the
		// deal itself moves it to Deal2.
		Place(new[] { "Top1 none", "Top2 Middle", "Deal4 Deal" });
		Assert.Equal(new[] { "6c", null, null }, Row("Top", 3));
		Assert.Equal(new[] { "Td", null, null, null, null }, Row("Middle", 5));
		Assert.Equal(new[] { "2d", "Kh", "6d", null, null }, Row("Deal", 5));
		Place(new[] { "Deal0 Bottom", "Deal1 Bottom", "Deal2 Top" });
		// After Set, placed cards are locked: drags from rows are refused and the card stays put.
		Click("Set");
		Assert.False(Drag("Top0", "Bottom"));
		Assert.False(Drag("Middle0", "none"));
		Assert.Equal("6c", Seen("Top0"));
		Assert.Contains("sound: drop", Out.ToString());
	}

	[Fact]
	public void SetNeedsEveryFirstCardThenExactlyOneLeft()
	{
		StartSolo();
		// Set is refused while only four of the five first cards are placed.
		Place(VALID[0].Take(4).ToArray());
		Assert.False(Click("Set"));
		Place(VALID[0].Skip(4).ToArray());
		Assert.True(Click("Set"));
		Wait(2.5f);
		// Later rounds deal three cards into slots 1 to 3. Set stays disabled with one placed and
		// with all three placed, which also shows a prompt and plays a sound, because exactly two
		// must be placed and one left.
		Assert.Equal(new[] { "Tc", "2h", "Ah" }, Row("Deal", 4).Skip(1));
		Place(new[] { "Deal2 Bottom" });
		Assert.Equal("set [button, disabled]", Seen("Set"));
		Place(new[] { "Deal3 Bottom", "Deal1 Top" });
		Assert.Equal("set [button, disabled]", Seen("Set"));
		Assert.Equal("\"" + Utils.s_place2 + "\"", Seen("MoveFeedback"));
		Assert.Contains("sound: third-card", Out.ToString());
		// Sending one card back clears the prompt. After Set the deal row empties at once and the
		// placed cards are locked; 2.5 s later the next three come.
		Place(new[] { "Top1 none" });
		Assert.Null(Seen("MoveFeedback"));
		Assert.True(Click("Set"));
		Assert.Equal(new string[] { null, null, null, null, null }, Row("Deal", 5));
		Assert.False(Drag("Bottom1", "Middle"));
		Wait(2.5f);
		Assert.Equal(new[] { "Qc", "Qd", "7d" }, Row("Deal", 4).Skip(1));
	}

	[Fact]
	public void DiscardsShowWhileHeld()
	{
		StartSolo();
		// Nothing is discarded in the first round, so the hold is refused.
		Assert.False(Scenes.Hold("Discards", true));
		// VALID[1] places Deal2 and Deal3, so Tc in Deal1 is the one discard.
		Play(VALID.Take(2).ToArray());
		Hold("Discards", true);
		Assert.Equal("Tc", Seen("Discarded0"));
		Assert.Null(Seen("Discarded1"));
		Hold("Discards", false);
		Assert.Null(Seen("Discarded0"));
	}

	[Fact]
	public void ValidHandShowsRowScoresBottomFirstThenTotalAndSavesBest()
	{
		StartSolo();
		Play(VALID.Take(4).ToArray());
		Place(VALID[4]);
		Click("Set");
		// Row bonuses appear bottom first: at 0.55 s only the bottom's 4, a second later middle 8
		// and top 0. The total of 15 follows and is saved as best in byte 1, and only then is
		// Replay offered.
		Wait(0.55f);
		Assert.Equal("\"4\"", Seen("BonusBottom"));
		Assert.Null(Seen("BonusMiddle"));
		Wait(1);
		Assert.Equal("\"8\"", Seen("BonusMiddle"));
		Assert.Equal("\"0\"", Seen("BonusTop"));
		Assert.Null(Seen("Replay"));
		Wait(2);
		Assert.Equal("\"15\"", Seen("TotalScoreValue"));
		Assert.Equal("\"GOOD GAME!\"", Seen("Feedback"));
		Assert.Equal("per-line-scores", Seen("PerLineScore"));
		Assert.Equal("\"15\"", Seen("BestScoreValue"));
		Assert.Equal(15, Saved[1]);
		Assert.Equal("[button]", Seen("Replay"));
	}

	[Fact]
	public void FoulMarksEveryCardScoresZeroAndKeepsTheBest()
	{
		StartSolo();
		Play(FOUL);
		// A foul suffixes every placed card with "(fouled)" and scores 0 with no per-line or bonus
		// display. It leaves best at 0 but still sets the played flag in byte 11.
		Assert.All(Row("Top", 3).Concat(Row("Middle", 5)).Concat(Row("Bottom", 5)), card => Assert.EndsWith("(fouled)", card));
		Wait(2);
		Assert.Equal("\"0\"", Seen("TotalScoreValue"));
		Assert.Equal("\"FOUL!\"", Seen("Feedback"));
		Assert.Null(Seen("PerLineScore"));
		Assert.Null(Seen("BonusBottom"));
		Assert.Equal("[button]", Seen("Replay"));
		Assert.Equal(0, Saved[1]);
		Assert.Equal(1, Saved[11]);
	}

	[Fact]
	public void FantasyLandDealsThirteenMoreAndAddsItsBestArrangement()
	{
		StartSolo();
		Play(FANTASY);
		// Queens on top open Fantasy Land; its 13 cards start face down and are turned by 5.5 s.
		Assert.Equal("\"FANTASYLAND\"", Seen("FantasyTitle"));
		Assert.Contains("sound: fantasy-land", Out.ToString());
		Assert.Equal("back", Seen("Fantasy0"));
		Wait(5.5f);
		string[] hand = Row("Fantasy", 13);
		// The 13 come from the same deck as the table: 26 distinct cards in all.
		Assert.Equal(new[] { "2s", "8c", "8s", "2c", "8d" }, hand.Skip(8));
		Assert.Equal(26, hand.Concat(Row("Top", 3)).Concat(Row("Middle", 5)).Concat(Row("Bottom", 5)).Distinct().Count());
		// Fantasy bonuses and score show first, and the total waits for Continue. 28 is the
		// table's 22 (VALID's 15 with queens on top worth 7 instead of 0) plus the fantasy 6.
		Assert.Equal("\"6\"", Seen("FantasyBonusBottom"));
		Assert.Equal("\"6\"", Seen("FantasyScore"));
		Assert.Null(Seen("TotalScoreValue"));
		Assert.True(Click("Continue"));
		Wait(1);
		Assert.Null(Seen("FantasyTitle"));
		Assert.Equal("\"28\"", Seen("TotalScoreValue"));
		// Best score and Replay come a second after the total.
		Wait(1);
		Assert.Equal("\"28\"", Seen("BestScoreValue"));
		Assert.Equal("[button]", Seen("Replay"));
	}

	[Fact]
	public void ScoringChartShowsWhileHeld()
	{
		StartSolo();
		Hold("Scoring", true);
		Assert.Equal("scoring-chart", Seen("ScoringChart"));
		Hold("Scoring", false);
		Assert.Null(Seen("ScoringChart"));
	}

	[Fact]
	public void ReplayStartsAFreshGameOnAFreshDeck()
	{
		StartSolo();
		Play(VALID);
		Wait(2);
		Click("Replay");
		// Replay clears the table and scores at once, hides itself and disables Set.
		Wait(0.2f);
		Assert.Null(Seen("Replay"));
		Assert.Null(Seen("TotalScoreValue"));
		Assert.Null(Seen("Top0"));
		Assert.Null(Seen("BonusBottom"));
		Assert.Equal("set [button, disabled]", Seen("Set"));
		Wait(3);
		// Kh, 2h, 6h and Jd were dealt in the first game: only a fresh deck deals them again.
		Assert.Equal(new[] { "6h", "Kh", "2h", "Jd", "9h" }, Row("Deal", 5));
	}

	[Fact]
	public void BackReturnsToTheMenuInASoloGame()
	{
		// A solo game leaves to the menu directly, with no exit pop-up.
		StartSolo();
		Place(VALID[0]);
		Click("Back");
		Assert.Equal("[button]", Seen("Play"));
		Assert.Null(Seen("Deal0"));
		Assert.Null(Seen("ExitText"));
	}

	[Fact]
	public void SkillzMatchDealsFromSkillzAndReportsTheShownScore()
	{
		// The Skillz button starts a match whose deal is drawn from Skillz, so it differs from
		// seed 7's.
		Click("Skillz");
		Assert.True(Skillz.IsMatchInProgress());
		Click("Skip");
		Wait(3);
		Assert.NotEqual(new[] { "6c", "Kh", "Td", "2d", "6d" }, Row("Deal", 5));
		Play(FOUL);
		// The total shows 1.5 s after the last Set but is reported only 2.5 s later, with the
		// shown value. The match then ends, clears the flag and returns to the menu without
		// Replay.
		Wait(1.5f);
		string total = Seen("TotalScoreValue").Trim('"');
		Assert.Null(Seen("Replay"));
		Assert.DoesNotContain("reported", Out.ToString());
		Wait(2.5f);
		Assert.Contains("Skillz: score " + total + " reported", Out.ToString());
		Assert.False(Skillz.IsMatchInProgress());
		Assert.False(Utils.s_bIsSkillZGame);
		Assert.Equal("[button]", Seen("Play"));
	}

	[Fact]
	public void ExitPopUpInAMatchCancelsOrAbortsTheMatch()
	{
		// Back in a match opens the exit pop-up instead of leaving; its text shows the newlines of
		// s_exitText as spaces.
		Click("Skillz");
		Click("Back");
		Assert.Equal("\"" + Utils.s_exitText.Replace("\n", " ") + "\"", Seen("ExitText"));
		// Cancel closes the pop-up after its animation and keeps the match; Exit aborts it and
		// returns to the menu.
		Click("Cancel");
		Wait(0.6f);
		Assert.Null(Seen("ExitText"));
		Assert.True(Skillz.IsMatchInProgress());
		Click("Back");
		Click("Exit");
		Assert.Contains("Skillz: match aborted", Out.ToString());
		Assert.False(Skillz.IsMatchInProgress());
		Assert.Equal("[button]", Seen("Skillz"));
	}

	[Fact]
	public void FramesPerSecondShowsTheMeanEveryHalfSecond()
	{
		StartSolo();
		// FPS is parsed with the invariant culture; the check expects a mean within 0.1 of 60 from
		// the host's frame loop.
		float fps = float.Parse(Seen("FPS").Trim('"'), CultureInfo.InvariantCulture);
		Assert.InRange(fps, 59.9f, 60.1f);
	}
}
