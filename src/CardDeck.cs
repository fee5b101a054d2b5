/*
 * Tracks a 52-card deck by index: a list of undealt positions is refilled each game and drawn from
 * at random, and discarded cards are stored as indices into Cards.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardDeck : MonoBehaviour
{
	public static readonly byte CARDS_IN_DECK = 52;
	public  Card[] Cards;
	List<byte> m_availableCardsPos = new List<byte> ();
	List<byte> m_discaredCards = new List<byte>();

	public void OnNewGameStarted () {
		m_availableCardsPos.Clear ();
		for (byte x = 0; x < CARDS_IN_DECK; x++) {
			m_availableCardsPos.Add (x);
		}
		m_discaredCards.Clear ();
	}

	public Card DealMeCard () {
		int iPos = Utils.s_GetRandomInRange(0, m_availableCardsPos.Count);
		byte x = m_availableCardsPos [iPos];
		m_availableCardsPos.RemoveAt (iPos);
		return Cards [x];
	}

	public void DiscardCard(Card card)
	{
		// Rank and suit map back to a Cards index, so Cards must be ordered by rank from 2, then
		// by suit; for example rank 3, suit 1 gives 1*4+1 = 5.
		int nCardIndex = ((card.m_nValue - 2) * 4) + ((byte)card.m_suit);
		m_discaredCards.Add ((byte)nCardIndex);
	}

	public int GetNoOfDiscardedCards() {
		return m_discaredCards.Count;
	}

	public Card GetDiscardedCard(int i){
		return Cards [m_discaredCards [i]];
	}

	public void GetFantasyLandHand(ref List<Card> list) {
		for (int x = 0; x < Utils.FANTASYLAND_CARDS; x++) {
			list.Add (DealMeCard ());
		}
	}
}
