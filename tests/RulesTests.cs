/*
 * Checks GameRules directly rather than through the screens. Most tests score a table of 13 named
 * cards, top 3, middle 5, bottom 5, through EvaluateTable and read the GameScores fields. The
 * Fantasy Land search is started after such a table and stepped with Engine.Frame until it gives a
 * result. Two further tests cover the random source and the saved tutorial flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: scoring chosen tables, the fantasy search, the random source.</summary>
public class RulesTests : GameTest
{
	readonly GameRules m_rules;

	public RulesTests()
	{
		// The rules need Setup and OnNewGame before the first evaluation.
		m_rules = new GameObject("Rules").AddComponent<GameRules>();
		m_rules.Setup();
		m_rules.OnNewGame();
	}

	/// <summary>Cards like "Qh Ts 2c": top 3, middle 5, bottom 5.</summary>
	static List<Card> Cards(string cards)
	{
		// The rank is its index in "23456789TJQKA" plus 2, so '2' is 2 and 'A' is 14. The suit is
		// its index in "shdc" cast to eSuitTypes, so "Qh" is rank 12 with suit 1.
		return cards.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(c => new Card {
			m_nValue = (byte)("23456789TJQKA".IndexOf(c[0]) + 2), m_suit = (eSuitTypes)"shdc".IndexOf(c[1]) }).ToList();
	}

	GameScores Evaluate(string table, GameRules.OnFantasyLandEvaluateEnded onEnded = null)
	{
		List<Card> cards = Cards(table);
		// EvaluateTable gets the cards through a callback that fills its list; a missing onEnded
		// becomes an empty one.
		return m_rules.EvaluateTable((ref List<Card> list) => list.AddRange(cards), onEnded ?? (() => { }));
	}

	/// <summary>
	/// Each row scores its own bonus, as in these tables: sixes on top 1, trips on top 10, middle
	/// full house 12, bottom quads 10, middle straight flush 30, bottom royal 25. The last table
	/// scores no bonus but still gets the valid-hand points.
	/// </summary>
	[Theory]
	[InlineData("6s 6h 2c  8s 9d Td Jc Qs  2h 5h 9h Jh Kh", 1, 4, 4)]
	[InlineData("2s 2h 2d  3s 3h 3d 4c 4s  5s 5h 5d 5c 7s", 10, 12, 10)]
	[InlineData("Ks Kh Kd  9s Th Jd Qc Kc  2h 5h 9h Jh Ah", 21, 4, 4)]
	[InlineData("2c 3d 4s  5d 6d 7d 8d 9d  Ts Js Qs Ks As", 0, 30, 25)]
	[InlineData("4s 5h 7c  As Ah 3d 3c 9s  Ad Ac 8d 8c Ts", 0, 0, 0)]
	public void RowsScoreTheirBonusesAndAValidHandThreeMore(string table, int top, int middle, int bottom)
	{
		GameScores score = Evaluate(table);
		Assert.False(score.m_bIsFoul);
		Assert.Equal(new[] { top, middle, bottom, top + middle + bottom + GameRules.VALID_HAND_SCORE },
			new[] { score.m_nTopRow, score.m_nMiddleRow, score.m_nBottomRow, score.m_nTotalScore });
	}

	/// <summary>
	/// A row that beats the one below it fouls and zeroes every score. Ties go to kickers, even
	/// between three and five cards: Q-Q-5 over Q-Q-4-3-2 fouls, but Q-Q-5 over Q-Q-A-3-2 does not.
	/// Two pair compares the high pair first: QQ99 under KK88 holds, QQ99 over QQ88 fouls.
	/// </summary>
	[Theory]
	[InlineData("Ks Kh 2c  Qs Qh 3d 4c 5s  As Ah 7d 8c 9s", true)]
	[InlineData("Ks Qh 2c  Kd Jh 3d 4c 5s  As Ah 7d 8c 9s", true)]
	[InlineData("2c 3d 4s  5h 7h 9h Jh Kh  6s 7c 8d 9c Ts", true)]
	[InlineData("2c 3d 4s  Qs Qh 9d 9c 5s  Ks Kh 8d 8c Ts", false)]
	[InlineData("2c 3d 4s  Qs Qh 9d 9c 5s  Qd Qc 8d 8c Ts", true)]
	[InlineData("Qs Qh 5d  Qd Qc 4h 3s 2c  Ks Kh Kd 9s 9h", true)]
	[InlineData("Qs Qh 5d  Qd Qc Ah 3s 2c  Ks Kh Kd 9s 9h", false)]
	public void AStrongerRowAboveFoulsTheWholeHand(string table, bool bFoul)
	{
		GameScores score = Evaluate(table);
		Assert.Equal(bFoul, score.m_bIsFoul);
		if (bFoul)
			Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { score.m_nTopRow, score.m_nMiddleRow, score.m_nBottomRow, score.m_nTotalScore });
	}

	/// <summary>
	/// Queens on top open Fantasy Land and jacks do not. A foul cancels it, here kings in the
	/// middle over nines below.
	/// </summary>
	[Theory]
	[InlineData("Qs Qh 2c  3s 3h 3d 7c 8s  As Ad Ac 9h 9d", true)]
	[InlineData("Js Jh 2c  3s 3h 3d 7c 8s  As Ad Ac 9h 9d", false)]
	[InlineData("Qs Qh 2c  Ks Kh 3d 7c 8s  3s 4d 5c 9h 9d", false)]
	public void QueensOrBetterOnTopWithoutAFoulOpenFantasyLand(string table, bool bFantasy)
	{
		Assert.Equal(bFantasy, Evaluate(table).m_bIsFantasyLand);
	}

	/// <summary>
	/// A-2-3-4-5 ranks below 6-T, so the middle keeps its straight bonus of 4 under it, and 2
	/// through 6 above it fouls.
	/// </summary>
	[Theory]
	[InlineData("2c 3d 7s  Ah 2s 3h 4c 5h  6s 7h 8d 9c Ts", false)]
	[InlineData("7c 8c Js  2s 3h 4d 5c 6h  Ah 2d 3c 4s 5d", true)]
	public void AceToFiveIsTheLowestStraight(string table, bool bFoul)
	{
		GameScores score = Evaluate(table);
		Assert.Equal(bFoul, score.m_bIsFoul);
		Assert.Equal(bFoul ? 0 : 4, score.m_nMiddleRow);
	}

	[Fact]
	public void FantasySearchFindsTheBestArrangementAndAddsItToTheGame()
	{
		List<Card> seenAtEnd = null;
		// The search runs over frames: the result is null right after ComputeFantasyLand, and the
		// loop stops at 600 frames. Its best arrangement, K-K-2 on top, hearts 2 to 6 in the
		// middle and spades 7 to J below, scores 8 + 30 + 15. That 53 is added to the table's 7 +
		// 2 + 6 + 3, and the end callback sees the same list instance.
		GameScores game = Evaluate("Qs Qh 2c  3s 3h 3d 7c 8s  As Ad Ac 9h 9d", () => seenAtEnd = m_rules.GetFantasyLandResult());
		List<Card> hand = Cards("Kd 2h 7s 3h 8s 4h 9s 5h Ts 6h Js Kc 2d");
		m_rules.ComputeFantasyLand((ref List<Card> list) => list.AddRange(hand));
		Assert.Null(m_rules.GetFantasyLandResult());
		for (int frame = 0; frame < 600 && m_rules.GetFantasyLandResult() == null; frame++)
			Engine.Frame();

		Assert.Equal(8 + 30 + 15, m_rules.GetFantasyLandScore().m_nTotalScore);
		Assert.Equal(7 + 2 + 6 + 3 + 53, game.m_nTotalScore);
		List<Card> best = m_rules.GetFantasyLandResult();
		Assert.Same(best, seenAtEnd);
		Assert.Equal(new[] { 13, 13, 2 }, best.Take(3).Select(c => (int)c.m_nValue).OrderBy(v => -v));
		Assert.All(best.Skip(3).Take(5), c => Assert.Equal(eSuitTypes.eHearts, c.m_suit));
	}

	[Fact]
	public void SkillzRandomIsUsedOnlyInAMatch()
	{
		// Reseeding Unity to 5 and drawing three values in a match still leaves Unity's next value
		// equal to the first. So match draws do not advance Unity's generator, and none of them
		// equals that value.
		UnityEngine.Random.InitState(5);
		int first = UnityEngine.Random.Range(0, 1 << 30);
		UnityEngine.Random.InitState(5);
		Utils.s_bIsSkillZGame = true;
		int[] match = Enumerable.Range(0, 3).Select(i => Utils.s_GetRandomInRange(0, 1 << 30)).ToArray();
		Utils.s_bIsSkillZGame = false;
		Assert.Equal(first, Utils.s_GetRandomInRange(0, 1 << 30));
		Assert.DoesNotContain(first, match);
	}

	[Fact]
	public void SkippingTheTutorialEndsItForGood()
	{
		// Skip ends the tutorial for good: byte 9 is written, and a restart on the same save opens
		// the game without it.
		Click("Play");
		Assert.NotNull(Seen("TutorialText"));
		Click("Skip");
		Wait(0.6f);
		Assert.Null(Seen("TutorialText"));
		Assert.Equal(1, Saved[9]);
		OpenMenu();
		Click("Play");
		Assert.Null(Seen("TutorialText"));
	}
}
