/*
 * Presents the fantasy-land result. ShowWindow activates the window, plays its sound and starts
 * ShowCards, which waits 1.2 s, polls until the search result exists, reveals the cards and then
 * shows the bonus scores. CloseWindow plays the hide animation, deactivates the window 0.5 s later
 * and turns every card face down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HudFantasyLandWindow : MonoBehaviour
{
	public AudioClip FantasyLandSound;
	public Text Title;
	public Text Score;
	public HudBonusees Bonuses;
	public Image[] Cards; 
	public Button Continue;
	public Animator Animator;

	public void Setup() {
		Title.text = Utils.s_fantasyLand;
	}

	public void ShowWindow() {
		this.gameObject.SetActive (true);
		StartCoroutine (ShowCards ());
		SoundManager.s_soundManager.PlaySound (FantasyLandSound);
	}

	IEnumerator ShowCards () {
		yield return new WaitForSeconds (1.2f);
		List<Card> fantasyHand = null;
		// GetFantasyLandHand returns null until the search coroutine finishes, so this waits one
		// frame at a time.
		while((fantasyHand = GameManager.s_gameManager.GetFantasyLandHand ()) == null) {
			yield return null;
		}
		// Reveals from the last card back to the first, 0.1 s apart; this needs 13 images and 13
		// cards.
		for (int i = 12; i >= 0; --i) {
			this.Cards [i].sprite = fantasyHand [i].m_sprite;
			yield return new WaitForSeconds (0.1f);
		}
		GameScores fantasy = GameManager.s_gameManager.GameRules.GetFantasyLandScore ();
		Bonuses.ShowScores (fantasy, OnEndedShowBonus);
		Score.text = string.Empty + fantasy.m_nTotalScore;
	}

	public void OnEndedShowBonus() {
		this.Score.gameObject.SetActive (true);
		this.Continue.gameObject.SetActive (true);
	}

	public void CloseWindow() {
		SoundManager.s_soundManager.PlayDefaultSound ();
		Animator.SetBool (Utils.s_hide, true);
		StartCoroutine (Hide ());
		Bonuses.HideScores ();
		Continue.gameObject.SetActive (false);
		Score.gameObject.SetActive (false);
		for (int i = 0, j = Cards.Length; i < j; ++i) {
			Cards[i].sprite = HudCard.CardBack;
		}
	}

	IEnumerator Hide () {
		yield return new WaitForSeconds (0.5f);
		this.gameObject.SetActive (false);
	}
}
