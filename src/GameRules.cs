/*
 * Scores a 13-card poker layout of three top, five middle and five bottom cards, and searches for
 * the best arrangement of a fantasy-land hand. Evaluate classifies each row from per-rank counts
 * and suit bitmasks, awards row points, and fouls the whole hand when the top row beats the middle
 * or the middle beats the bottom. EvaluateTable scores the player's table and signals completion
 * through a callback, either at once or, for a fantasy-land result, from the coroutine that
 * ComputeFantasyLand starts, which tries every split of the drawn hand. GameScores carries row
 * points, the total and the foul and fantasy flags, and CheckAndUpdate keeps the best one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameScores
{
	public int m_nTopRow;
	public int m_nMiddleRow;
	public int m_nBottomRow;
	public int m_nTotalScore;
	public bool m_bIsFoul;
	public bool m_bIsFantasyLand;

	public void ResetScores () {
		m_nTopRow = 0;
		m_nMiddleRow = 0;
		m_nBottomRow = 0;
		m_nTotalScore = 0;
		m_bIsFoul = false;
		m_bIsFantasyLand = false;
	}

	/// <summary>
	/// Zeroes every row and the total, which also clears a fantasy-land flag set earlier in the
	/// same Evaluate.
	/// </summary>
	public void FoulHand() {
		ResetScores ();
		m_bIsFoul = true;
	}

	/// <summary>
	/// Copies row points and total only when temp's total is strictly higher, so ties keep the
	/// earlier result and the foul and fantasy flags are never copied; a fouled temp totals 0 and
	/// cannot replace a fresh zero score.
	/// </summary>
	public bool CheckAndUpdate(GameScores temp) {
		if (temp.m_nTotalScore > m_nTotalScore) {
			this.m_nTopRow = temp.m_nTopRow;
			this.m_nMiddleRow = temp.m_nMiddleRow;
			this.m_nBottomRow = temp.m_nBottomRow;
			this.m_nTotalScore = temp.m_nTotalScore;
			return true;
		}
		return false;
	}
}

public class GameRules : MonoBehaviour
{
	enum PokerHands : int {
		HEIGHEST_CARD = 0,
		ONE_PAIR,
		TWO_PAIRS,
		TRIPLES,
		STRAIGHT,
		FLUSH,
		FULL_HOUSE,
		FOUR_OF_A_KIND,
		STRAIGHT_FLUSH,		
		ROYAL_FLUSH
	};

	/// <summary>
	/// Top pairs score TOP_PAIR_START + (index - 4) and trips TOP_TRIPPLE_START + index, where
	/// index is rank minus 2; 7 or more earns fantasy land, e.g. queens at index 10 give 1+6 = 7.
	/// </summary>
	enum ScoringTOP : int {
		TOP_PAIR_START = 1,
		TOP_FANTASYLAND_THRES = 7,
		TOP_TRIPPLE_START = 10
	};

	enum ScoringMIDDLE : int {
		MIDDLE_TRIPLES = 2,
		MIDDLE_STRAIGHT = 4,
		MIDDLE_FLUSH = 8,		
		MIDDLE_FULL = 12,
		MIDDLE_FOUR = 20,
		MIDDLE_STRAIGHT_FLUSH = 30,		
		MIDDLE_ROYAL_FLUSH = 50,
		MIDDLE_PAIR = 10
	};

	enum ScoringBOTTOM : int {
		BOTTOM_STRAIGHT = 2,
		BOTTOM_FLUSH = 4,
		BOTTOM_FULL = 6,
		BOTTOM_FOUR = 10,
		BOTTOM_FULL_PAIR,
		BOTTOM_FULL_TRIPLES,
		BOTTOM_STRAIGHT_FLUSH = 15,
		BOTTOM_ROYAL_FLUSH = 25
	};

	public static readonly int VALID_HAND_SCORE = 3;

	/// <summary>
	/// Fills the given list with cards; both the table rows and the deck's fantasy-land draw are
	/// passed in this shape.
	/// </summary>
	public delegate void GetCardsRows(ref List<Card> cards);
	public delegate void OnFantasyLandEvaluateEnded();
	GameScores m_gameScore;
	GameScores m_fantasyLandScore;
	OnFantasyLandEvaluateEnded m_onFantasyLandEnded;

	IEnumerator	m_FantasyCoroutine;
	/// <summary>
	/// Indexed by rank minus 2 (0 for a 2, 12 for an ace). The first counts top-row cards; the
	/// other two sum 1 &lt;&lt; suit for the middle and bottom rows, so each entry is a suit
	/// bitmask whose set bits count the cards of that rank.
	/// </summary>
	byte[] m_evaluateHelper = new byte [13];
	byte[] m_evaluateHelperS = new byte [13];
	byte[] m_evaluateHelperSS = new byte [13];
	/// <summary>
	/// Ranks of unpaired cards per row, ascending because they are added while ranks are scanned
	/// upward.
	/// </summary>
	List<byte> m_topSingleSorted = new List<byte> ();
	List<byte> m_middleSingleSorted = new List<byte> ();
	List<byte> m_bottomSingleSorted = new List<byte> ();
	List<Card> m_fantasyLandHand = new List<Card> ();
	/// <summary>
	/// Sentinels outside both rank indices 0..12 and bitmask values 1..15: NO_GOOD marks a straight
	/// or flush ruled out, NOT_INITIALIZED one not yet started.
	/// </summary>
	readonly byte NO_GOOD = 16;
	readonly byte NOT_INITIALIZED = 17;
	WaitForSeconds m_fantasyLandCompute = new WaitForSeconds (0.01f);


	public void Setup () {
		m_gameScore = new GameScores ();
		m_fantasyLandScore = new GameScores ();
	}

	public void OnNewGame () {
		m_gameScore.ResetScores ();
		m_fantasyLandScore.ResetScores ();
	}

	/// <summary>
	/// Evaluate runs tens of thousands of times per search, so all helpers must be zeroed first or
	/// counts from the previous layout would carry over.
	/// </summary>
	void ResetEvaluator() {
		m_topSingleSorted.Clear ();
		m_bottomSingleSorted.Clear ();
		m_middleSingleSorted.Clear ();
		for (int i = 0; i < 13; i++) {
			m_evaluateHelperSS [i] = m_evaluateHelperS [i] = m_evaluateHelper [i] = 0;
		}
	}

	/// <summary>
	/// The callback is stored before evaluation; for a non-fantasy result it runs before this
	/// returns, otherwise FantasyLand calls it later.
	/// </summary>
	public GameScores EvaluateTable (GetCardsRows del, OnFantasyLandEvaluateEnded delEv) {
		m_onFantasyLandEnded = delEv;
		List<Card> list = new List<Card> ();
		del (ref list);

		Evaluate (ref m_gameScore, ref list, false);
		if (!m_gameScore.m_bIsFantasyLand) {
			m_onFantasyLandEnded ();
		}
		return m_gameScore;
	}
	
	/// <summary>
	/// Expects rows in order (0-2 top, 3-7 middle, 8-12 bottom); row points are written only for
	/// hands that earn them, so score must be reset before each call, and bFantasyLand false adds
	/// VALID_HAND_SCORE.
	/// </summary>
	void Evaluate(ref GameScores score, ref List<Card> rows, bool bFantasyLand = true) {
		ResetEvaluator ();
		for (int i = 0; i < 3; i++) {
			m_evaluateHelper [rows [i].m_nValue - 2]++;
		}
		for (int i = 3; i < 8; i++) {
			m_evaluateHelperS [rows [i].m_nValue - 2] += (byte)(1 << (byte)rows [i].m_suit);
		}
		for (int i = 8; i < 13; i++) {
			m_evaluateHelperSS [rows [i].m_nValue - 2] += (byte)(1 << (byte)rows [i].m_suit);
		}
		byte nHighestClassicPairValue = 0;
		byte nHighestClassicTripleValue = 0;
		PokerHands heighesClassic = PokerHands.HEIGHEST_CARD;

		byte nSingleStraightValidSaves = NOT_INITIALIZED;
		byte nHighestSingleTripleValue = 0;
		byte nSingleFlushSuitValidtySaves = NOT_INITIALIZED;
		byte nHighestSingleQuadValue = 0;
		byte nHighestSinglePairValue = 0;
		byte nSecondHighestSinglePairValue = 0;
		PokerHands heighesSingle = PokerHands.HEIGHEST_CARD;

		byte nStraightValidSaves = NOT_INITIALIZED;
		byte nHighestBottomTripleValue = 0;
		byte nFlushSuitValidtySaves = NOT_INITIALIZED;
		byte nHighestBottomQuadValue = 0;
		byte nHighestBottomPairValue = 0;
		byte nSecondHighestBottomPairValue = 0;
		PokerHands heighesBottom = PokerHands.HEIGHEST_CARD;

		for (byte i = 0; i < 13; i++) {
			if (heighesClassic != PokerHands.TRIPLES) {
				switch (this.m_evaluateHelper [i]) {
					case 3:
						nHighestClassicTripleValue = i;
						heighesClassic = PokerHands.TRIPLES;
						score.m_nTopRow = (int)ScoringTOP.TOP_TRIPPLE_START + i;
						break;
					case 2:
						heighesClassic = PokerHands.ONE_PAIR;
						nHighestClassicPairValue = i;
						if (i >= 4) {
							score.m_nTopRow = (int)ScoringTOP.TOP_PAIR_START + (i - 4);
						}
						break;
					case 1:
						m_topSingleSorted.Add (i);
						break;
					default:
						break;
				}
			}
			// Three bits set means three cards of this rank; trips found after a pair make a full
			// house.
			switch(this.m_evaluateHelperS [i]) {
				case 7:
				case 11:
				case 13:
				case 14:
					nSingleStraightValidSaves = NO_GOOD;
					nSingleFlushSuitValidtySaves = NO_GOOD;
					if (heighesSingle == PokerHands.ONE_PAIR) {
						nHighestSingleTripleValue = i;
						heighesSingle = PokerHands.FULL_HOUSE;
						score.m_nMiddleRow = (int)ScoringMIDDLE.MIDDLE_FULL;
					}else {
						nHighestSingleTripleValue = i;
						heighesSingle = PokerHands.TRIPLES;
						score.m_nMiddleRow = (int)ScoringMIDDLE.MIDDLE_TRIPLES;
					}
					break;
				// Two bits set means a pair; because ranks are scanned upward, a second pair is
				// the higher one, so nSecondHighestSinglePairValue holds the higher pair.
				case 3:
				case 5:
				case 6:
				case 9:
				case 10:
				case 12:
					nSingleStraightValidSaves = NO_GOOD;
					nSingleFlushSuitValidtySaves = NO_GOOD;
					if (heighesSingle == PokerHands.TRIPLES) {
						heighesSingle = PokerHands.FULL_HOUSE;
						score.m_nMiddleRow = (int)ScoringMIDDLE.MIDDLE_FULL;
				   	} else if (heighesSingle == PokerHands.ONE_PAIR) {
						nSecondHighestSinglePairValue = i;
						heighesSingle = PokerHands.TWO_PAIRS;
					}else{
						nHighestSinglePairValue = i;
						heighesSingle = PokerHands.ONE_PAIR;
					}
					break;
				// All four suit bits, 1+2+4+8, means four of a kind.
				case 15:
					nSingleStraightValidSaves = NO_GOOD;
					nSingleFlushSuitValidtySaves = NO_GOOD;
					nHighestSingleQuadValue = i;
					heighesSingle = PokerHands.FOUR_OF_A_KIND;
					score.m_nMiddleRow = (int)ScoringMIDDLE.MIDDLE_FOUR;
					break;
				// One bit set means a single card whose mask equals its suit bit, so the flush
				// stays possible only while every single shares that mask.
				case 1:
				case 2:
				case 4:
				case 8:
					if (nSingleFlushSuitValidtySaves != NO_GOOD) {
						if (nSingleFlushSuitValidtySaves == NOT_INITIALIZED) {
							nSingleFlushSuitValidtySaves = m_evaluateHelperS [i];
						} else if (nSingleFlushSuitValidtySaves != m_evaluateHelperS [i]) {
							nSingleFlushSuitValidtySaves = NO_GOOD;
						}
					}

					if (nSingleStraightValidSaves != NO_GOOD) {
						// Straight tracking keeps the last rank index and needs each new one to be
						// one higher; e.g. 5,6,7,8,9 ends at index 7.
						if (nSingleStraightValidSaves == NOT_INITIALIZED || nSingleStraightValidSaves + 1 == i) {
							nSingleStraightValidSaves = i;
						} else {
							// An ace (index 12) after a run ending on 5 (index 3) keeps the wheel
							// A-2-3-4-5 valid, with 3 as its high index.
							if (i == 12 && nSingleStraightValidSaves == 3) {
								break;
							}
							nSingleStraightValidSaves = NO_GOOD;
						}
					}
					m_middleSingleSorted.Add (i);
					break;
				default:
					break;
			}

			// Same classification for the bottom row, except that bottom trips alone set no row
			// points.
			switch(this.m_evaluateHelperSS [i]) {
				case 7:
				case 11:
				case 13:
				case 14:
					nStraightValidSaves = NO_GOOD;
					nFlushSuitValidtySaves = NO_GOOD;
					if (heighesBottom == PokerHands.ONE_PAIR) {
						nHighestBottomTripleValue = i;
						heighesBottom = PokerHands.FULL_HOUSE;
						score.m_nBottomRow = (int)ScoringBOTTOM.BOTTOM_FULL;
					} else {
						nHighestBottomTripleValue = i;
						heighesBottom = PokerHands.TRIPLES;
					}
					break;
				case 3:
				case 5:
				case 6:
				case 9:
				case 10:
				case 12:
					nStraightValidSaves = NO_GOOD;
					nFlushSuitValidtySaves = NO_GOOD;
					if (heighesBottom == PokerHands.TRIPLES) {
						heighesBottom = PokerHands.FULL_HOUSE;
						score.m_nBottomRow = (int)ScoringBOTTOM.BOTTOM_FULL;
				   	} else if (heighesBottom == PokerHands.ONE_PAIR) {
						nSecondHighestBottomPairValue = i;
						heighesBottom = PokerHands.TWO_PAIRS;
					} else {
						nHighestBottomPairValue = i;
						heighesBottom = PokerHands.ONE_PAIR;
					}
					break;
				case 15:
					nStraightValidSaves = NO_GOOD;
					nFlushSuitValidtySaves = NO_GOOD;
					nHighestBottomQuadValue = i;
					heighesBottom = PokerHands.FOUR_OF_A_KIND;
					score.m_nBottomRow = (int)ScoringBOTTOM.BOTTOM_FOUR;
					break;
				case 1:
				case 2:
				case 4:
				case 8:
					if (nFlushSuitValidtySaves != NO_GOOD) {
						if (nFlushSuitValidtySaves == NOT_INITIALIZED) {
							nFlushSuitValidtySaves = m_evaluateHelperSS [i];
						} else if (nFlushSuitValidtySaves != m_evaluateHelperSS [i]) {
							nFlushSuitValidtySaves = NO_GOOD;
						}
					}

					if (nStraightValidSaves != NO_GOOD) {
						if (nStraightValidSaves == NOT_INITIALIZED || nStraightValidSaves + 1 == i) {
							nStraightValidSaves = i;
						} else {
							if (i == 12 && nStraightValidSaves == 3) {
								break;
							}
							nStraightValidSaves = NO_GOOD;
						}
					}
					m_bottomSingleSorted.Add (i);
					break;
				default:
					break;
			}
		}
		//Scores table resolution
		if (heighesSingle == PokerHands.HEIGHEST_CARD) {
			// Straights and flushes count only when no pair was found; a straight flush ending on
			// the ace, index 12, is the royal flush.
			if (nSingleStraightValidSaves != NO_GOOD && nSingleFlushSuitValidtySaves != NO_GOOD) {
				if (nSingleStraightValidSaves == 12) {
					heighesSingle = PokerHands.ROYAL_FLUSH;
					score.m_nMiddleRow = (int)ScoringMIDDLE.MIDDLE_ROYAL_FLUSH;
				} else {
					heighesSingle = PokerHands.STRAIGHT_FLUSH;
					score.m_nMiddleRow = (int)ScoringMIDDLE.MIDDLE_STRAIGHT_FLUSH;
				}
			} else if (nSingleFlushSuitValidtySaves != NO_GOOD) {
				score.m_nMiddleRow = (int)ScoringMIDDLE.MIDDLE_FLUSH;
				heighesSingle = PokerHands.FLUSH;
			} else if (nSingleStraightValidSaves != NO_GOOD) {
				score.m_nMiddleRow = (int)ScoringMIDDLE.MIDDLE_STRAIGHT;
				heighesSingle = PokerHands.STRAIGHT;
			}
		}
		// The top row holds only high card, one pair or trips; on equal categories the tie-breaks
		// below decide whether it beats the middle.
		if (heighesSingle == heighesClassic) {
			switch (heighesSingle) {
			case PokerHands.TRIPLES:
				if (nHighestSingleTripleValue <= nHighestClassicTripleValue) {
					score.FoulHand ();
					return;
				}
				break;
			case PokerHands.ONE_PAIR:
				// Equal pairs go to the kickers: the middle's highest kicker (index 2 of three)
				// against the top's only one.
				if (nHighestSinglePairValue < nHighestClassicPairValue) {
					score.FoulHand ();
					return;
				} else if (nHighestSinglePairValue == nHighestClassicPairValue &&
				           m_middleSingleSorted [2] < m_topSingleSorted [0]) {
					score.FoulHand ();
					return;
				}
				break;
			case PokerHands.HEIGHEST_CARD:
				//O(1)
				for (int x = 2; x >= 0; x--) {
					if (m_topSingleSorted [x] > m_middleSingleSorted [x + 2]) {
						score.FoulHand ();
						return;
					} else if (m_topSingleSorted [x] < m_middleSingleSorted [x + 2]) {
						break;
					}
				}
				break;
			default:
				break;
			}
		} else if (heighesSingle < heighesClassic) {
			score.FoulHand ();
			return;
		}

		//Score Fantasy Land
		if (score.m_nTopRow >= (int)ScoringTOP.TOP_FANTASYLAND_THRES) {
			// Set before the middle-to-bottom check, so a later foul still clears it through
			// FoulHand.
			score.m_bIsFantasyLand = true;
		}
		//Score bottom

		if (heighesBottom == PokerHands.HEIGHEST_CARD) {
			if (nStraightValidSaves != NO_GOOD && nFlushSuitValidtySaves != NO_GOOD) {
				if (nStraightValidSaves == 12) {
					heighesBottom = PokerHands.ROYAL_FLUSH;
					score.m_nBottomRow = (int)ScoringBOTTOM.BOTTOM_ROYAL_FLUSH;
				} else {
					heighesBottom = PokerHands.STRAIGHT_FLUSH;
					score.m_nBottomRow = (int)ScoringBOTTOM.BOTTOM_STRAIGHT_FLUSH;
				}
			} else if (nFlushSuitValidtySaves != NO_GOOD) {
				score.m_nBottomRow = (int)ScoringBOTTOM.BOTTOM_FLUSH;
				heighesBottom = PokerHands.FLUSH;
			} else if (nStraightValidSaves != NO_GOOD) {
				score.m_nBottomRow = (int)ScoringBOTTOM.BOTTOM_STRAIGHT;
				heighesBottom = PokerHands.STRAIGHT;
			}
		}

		// Summed before the last foul check; e.g. top queens 7 + middle flush 8 + bottom full
		// house 6 = 21, plus 3 outside fantasy land = 24.
		score.m_nTotalScore = score.m_nTopRow + score.m_nMiddleRow + score.m_nBottomRow;

		if (!bFantasyLand) {
			score.m_nTotalScore += VALID_HAND_SCORE;
		}

		// The middle may not beat the bottom; equal categories fall to tie-breaks, with the
		// ascending singles compared from the highest down.
		if(heighesSingle > heighesBottom) {
			score.FoulHand ();
			return;
		} else if (heighesSingle == heighesBottom) {
			switch (heighesBottom) {
				case PokerHands.HEIGHEST_CARD:
						for (int x = 4; x >= 0; x--) {
							if (m_bottomSingleSorted [x] < m_middleSingleSorted [x]) {
								score.FoulHand ();
								return;
							} else if (m_bottomSingleSorted [x] > m_middleSingleSorted [x]) {
								break;
							}
						}
						break;
				case PokerHands.ONE_PAIR:
						if (nHighestBottomPairValue > nHighestSinglePairValue) {
							break;
						} else if (nHighestBottomPairValue < nHighestSinglePairValue) {
							score.FoulHand ();
							return;
						} else {
							// With one pair each row keeps three singles, compared from index 2
							// down.
							for (int x = 2; x >= 0; x--) {
								if (m_bottomSingleSorted [x] < m_middleSingleSorted [x]) {
									score.FoulHand ();
									return;
								} else if (m_bottomSingleSorted [x] > m_middleSingleSorted [x]) {
									break;
								}
							}
						}
						break;
				case PokerHands.TWO_PAIRS:
						// Two pairs compare the higher pair first, then the lower pair, then the
						// single kicker at index 0.
						if (nSecondHighestBottomPairValue > nSecondHighestSinglePairValue) {
							break;
						} else if (nSecondHighestBottomPairValue < nSecondHighestSinglePairValue) {
							score.FoulHand ();
							return;
						} else {
							if (nHighestBottomPairValue > nHighestSinglePairValue) {
								break;
							} else if (nHighestBottomPairValue < nHighestSinglePairValue) {
								score.FoulHand ();
								return;
							} else {
								if (m_bottomSingleSorted [0] >= m_middleSingleSorted [0]) {
									break;
								} else {
									score.FoulHand ();
									return;
								}
							}
						}
				case PokerHands.FLUSH:
						for (int x = 4; x >= 0; x--) {
							if (m_bottomSingleSorted [x] < m_middleSingleSorted [x]) {
								score.FoulHand ();
								return;
							} else if (m_bottomSingleSorted [x] > m_middleSingleSorted [x]) {
								break;
							}
						}
						break;
				case PokerHands.TRIPLES:
				case PokerHands.FULL_HOUSE:
						// Trips and full houses compare the rank of the three matching cards.
						if (nHighestBottomTripleValue < nHighestSingleTripleValue) {
							score.FoulHand ();
							return;
						} else {
							break;
						}
				case PokerHands.FOUR_OF_A_KIND:
						if (nHighestBottomQuadValue < nHighestSingleQuadValue) {
							score.FoulHand ();
							return;
						} else {
							break;
						}
				case PokerHands.STRAIGHT_FLUSH:
				case PokerHands.STRAIGHT:
						// Straights compare their high rank index, with the wheel counting as 3.
						if (nStraightValidSaves < nSingleStraightValidSaves) {
							score.FoulHand ();
							return;
						} else {
							break;
						}
				case PokerHands.ROYAL_FLUSH:
						break;
				default:
						break;
			}
		}
	}

	public void ClearFantasy() {
		m_fantasyLandHand.Clear ();
	}
	
	/// <summary>
	/// Null while the search coroutine is still running, so callers poll until a list comes back.
	/// </summary>
	public List<Card> GetFantasyLandResult () {
		if (m_FantasyCoroutine != null) {
			return null;
		}
		return m_fantasyLandHand;
	}

	public GameScores ComputeFantasyLand (GetCardsRows del) {
		// The delegate adds to m_fantasyLandHand and the search reads its first FANTASYLAND_CARDS
		// entries, so the list must be empty beforehand.
		del (ref m_fantasyLandHand);
		m_FantasyCoroutine = FantasyLand ();
		StartCoroutine (m_FantasyCoroutine);
		return m_fantasyLandScore;
	}
	
	IEnumerator FantasyLand () {
		List<Card> tempList = new List<Card> ();
		List<Card> result = new List<Card> ();
		List<Card> resultTemp = new List<Card> ();
		GameScores scoreTemp = new GameScores ();
		// Tries every split: three top cards out of 13 (x<y<i), five middle cards out of the
		// remaining 10 (j to n), and the last five at the bottom, 286 * 252 = 72,072 layouts.
		for (int x = 0; x <  11; x++) {
			for (int y = 1 + x; y < 12; y++) {
				for (int i = 1 + y; i < 13; ++i) {
					for (int j = 0; j < 6; j++) {
						for (int k = j + 1; k < 7; k++) {
							for (int l = k + 1; l < 8; l++) {
								for (int m = l + 1; m < 9; m++) {
									for (int n = m + 1; n < 10; n++) {
										scoreTemp.ResetScores ();
										tempList.Clear ();
										// A fresh copy for each layout, because the removals below
										// shorten the list.
										tempList = m_fantasyLandHand.GetRange (0, Utils.FANTASYLAND_CARDS);
										resultTemp.Clear ();
										resultTemp.Add (tempList [x]);
										resultTemp.Add (tempList [y]);
										resultTemp.Add (tempList [i]);

										tempList.RemoveAt(x);
										// Each removal shifts later items one place left, so each
										// ascending index is reduced by the number of cards
										// already removed.
										tempList.RemoveAt(y - 1);
										tempList.RemoveAt(i - 2);
												
										resultTemp.Add (tempList [j]);
										resultTemp.Add (tempList [k]);
										resultTemp.Add (tempList [l]);
										resultTemp.Add (tempList [m]);
										resultTemp.Add (tempList [n]);

										tempList.RemoveAt(j);
										tempList.RemoveAt(k - 1);
										tempList.RemoveAt(l - 2);
										tempList.RemoveAt(m - 3);
										tempList.RemoveAt(n - 4);												
												
										resultTemp.Add (tempList [0]);
										resultTemp.Add (tempList [1]);
										resultTemp.Add (tempList [2]);
										resultTemp.Add (tempList [3]);
										resultTemp.Add (tempList [4]);

										Evaluate (ref scoreTemp, ref resultTemp, true);
										if (m_fantasyLandScore.CheckAndUpdate (scoreTemp)) {
											result = resultTemp.GetRange (0, Utils.FANTASYLAND_CARDS);
										}
									}
								}
							}
						}
					}
				}
				// Yields once per (x, y) pair, 66 times in all, spreading the work over frames.
				yield return m_fantasyLandCompute;
			}
		}
		// An empty result means no layout beat zero, and the hand and game total stay unchanged;
		// otherwise the bonus is added and the hand is rewritten in top, middle, bottom order.
		if (result.Count != 0) {
			m_gameScore.m_nTotalScore += m_fantasyLandScore.m_nTotalScore;
			for (int i = 0; i < Utils.FANTASYLAND_CARDS; ++i) {
				m_fantasyLandHand [i] = result [i];
			}
		}
		// Cleared before the callback, so GetFantasyLandResult returns the hand from then on.
		m_FantasyCoroutine = null;
		m_onFantasyLandEnded ();
	}
	
	public GameScores GetFantasyLandScore() {
		return m_fantasyLandScore;
	}
	
	public GameScores GetGameScore() {
		return m_gameScore;
	}
}
