/*
 * Runs one game as a state machine driven by coroutines. Start loads the save data (saving when
 * the load fails), sets up rules, HUD, sound and the optional tutorial, then NewGame resets
 * everything and starts GameLoop. GameLoop deals each hand and waits for OnSetPressed, and
 * StartEvaluate then scores the table, may start the fantasy-land search, and waits for callbacks
 * and button presses. The HUD, the rules and the buttons move the game forward only by setting
 * m_eGameState, which the coroutines poll each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Declaration order matters, because StartEvaluate waits with a less-than comparison against
	/// eGameCanEnd.
	/// </summary>
	public enum eGameState : byte
	{
		eGameIdle,
		eGameStarted,
		eGamePlayingDealing,
		eGamePlayingWaitForSet,
		eGamePlayingSetPressed,
		eGameEvaluate,
		eGameEvaluateWaitEnd,
		eGameCanEnd,
		eGameStartNewGame
	};

	public static GameManager s_gameManager;
	public CardDeck CardDeckCont;
	public HudController HudController;
	public GameRules GameRules;
	public TutorialManager TutorialManager;
	private int m_nCurrentHandNo;
	private eGameState m_eGameState;

	void Awake () {
		GameManager.s_gameManager = this;
		m_eGameState = eGameState.eGameIdle;
	}

	void Start() {
		HudCard.OnUnregisterDelegates ();
		if (!Save.s_SaveData.LoadData ()) {
			Save.s_SaveData.SaveData ();
		}
		this.GameRules.Setup ();
		this.HudController.Setup (new HudController.OnScoreDisplayFinished (OnCanGoToGameEnded));
		SoundManager.s_soundManager.Setup ();
		if (!this.TutorialManager.Setup ()) {
			// A tutorial that fails to set up is dropped, so every later tutorial check is
			// skipped.
			this.TutorialManager = null;
		}
		NewGame ();
	}

	public void NewGame() {
		m_eGameState = eGameState.eGameStarted;
		m_nCurrentHandNo = 0;
		this.HudController.OnNewGame ();
		CardDeckCont.OnNewGameStarted ();
		this.GameRules.OnNewGame ();
		StartCoroutine (GameLoop ());
	}

	IEnumerator GameLoop() {
		if (this.TutorialManager) {
			while (!this.TutorialManager.CanStartGame ()) {
				yield return null;
			}
		}

		while (m_nCurrentHandNo < Utils.HANDS_TO_DEAL) {
			m_eGameState = eGameState.eGamePlayingDealing;
			yield return new WaitForSeconds (1f);
			// The first hand deals FIRST_HAND_NO cards and each later one HAND_NO, with 0.2 s
			// between cards.
			int noOfCardsToDeal = m_nCurrentHandNo == 0 ? Utils.FIRST_HAND_NO : Utils.HAND_NO;
			for (int i = 0; i < noOfCardsToDeal; i++) {
            	HudController.Table.DealtingArea.SetDealCard(m_nCurrentHandNo, i, CardDeckCont.DealMeCard());
				yield return new WaitForSeconds (0.2f);
			}

			this.HudController.Table.DealtingArea.OnCardsDealt();
			// Incremented before waiting for Set, so while hand n is being placed the counter is
			// n; IsFirstHand therefore tests for 1.
			++m_nCurrentHandNo;
			m_eGameState = eGameState.eGamePlayingWaitForSet;
			while (m_eGameState != eGameState.eGamePlayingSetPressed) {
				yield return null;
			}
			if (this.TutorialManager) {
				while (!this.TutorialManager.CanGoOnAfterFirstHand()) {
					yield return null;
				}
			}
		}
		StartCoroutine (StartEvaluate ());
	}

	public IEnumerator StartEvaluate() {
		m_eGameState = eGameState.eGameEvaluate;

		if (this.TutorialManager) {
			while (!this.TutorialManager.CanGoOnAferFinish()) {
				yield return new WaitForSeconds (0.7f);
			}
		}
		// Cleared here so that a replayed game runs without tutorial waits.
		this.TutorialManager = null;

		Save.s_SaveData.SetHasPlayedOneGame ();
		Save.s_SaveData.SaveData ();
		// When the table is not fantasy land, OnEvaluateEnded fires inside this call; otherwise it
		// fires when the fantasy-land search finishes.
		GameScores gameScore = this.GameRules.EvaluateTable (new GameRules.GetCardsRows (this.HudController.Table.GetRows), new GameRules.OnFantasyLandEvaluateEnded (OnEvaluateEnded));
		if (gameScore.m_bIsFantasyLand) {
			this.GameRules.ComputeFantasyLand (new GameRules.GetCardsRows (CardDeckCont.GetFantasyLandHand));
		}
		this.HudController.OnEndGame (gameScore);
		while (m_eGameState != eGameState.eGameEvaluateWaitEnd) {
			yield return null;
		}

		// A fouled hand scores zero and is kept out of the best-score update.
		if (!gameScore.m_bIsFoul) {
			Save.s_SaveData.UpdateBestScore ((ulong)gameScore.m_nTotalScore);
			Save.s_SaveData.SaveData ();
		}

		// Waits for the HUD's score-display callback; the fantasy hand is cleared only after it.
		while (m_eGameState < eGameState.eGameCanEnd) {
			yield return null;
		}

		this.GameRules.ClearFantasy ();
		
		if (Utils.s_bIsSkillZGame) {
			yield return new WaitForSeconds(2);
			OnSkillZRoundFinished(gameScore.m_nTotalScore);
		}

		while (m_eGameState != eGameState.eGameStartNewGame) {
			yield return null;
		}
	}

	void OnEvaluateEnded() {
		m_eGameState = eGameState.eGameEvaluateWaitEnd;
	}

	void OnCanGoToGameEnded() {
		m_eGameState = eGameState.eGameCanEnd;
	}

	public void OnSetPressed () {
		if (m_eGameState == eGameState.eGamePlayingWaitForSet) {
			m_eGameState = eGameState.eGamePlayingSetPressed;
			if (this.TutorialManager != null) {
				// True when the last hand has just been set, because the counter already includes
				// it.
				this.TutorialManager.OnSetPressed (m_nCurrentHandNo == Utils.HANDS_TO_DEAL);
			}
		}
	}

	public void OnReplayPressed () {
		// Replay is accepted once the score display has finished, as the replay button shows then.
		if (m_eGameState == eGameState.eGameCanEnd) {
			m_eGameState = eGameState.eGameStartNewGame;
		}
	}

	public bool IsFirstHand () {
		return m_nCurrentHandNo == 1;
	}
	
	public void ExitToMM()
	{
		SceneManager.UnloadSceneAsync(1);
		GameManager.s_gameManager = null;
		SceneManager.LoadSceneAsync(0);
	}

	public List<Card> GetFantasyLandHand () {
		return this.GameRules.GetFantasyLandResult ();
	}

	void OnSkillZRoundFinished(int score){
		SceneManager.UnloadScene(1);
		Skillz.ReportScore(score);
	}

	public void TestFantasyLand() {
		this.GameRules.ComputeFantasyLand (new GameRules.GetCardsRows (CardDeckCont.GetFantasyLandHand));
	}
}
