/*
 * Drives the HUD at the end of a game and routes button presses. Setup stores the score-finished
 * callback and initialises each panel. OnEndGame shows the per-line scores unless the hand fouled,
 * then asks the table to play its score sequence, which calls back OnBonusesShowEnded. That method
 * either shows the total or opens the fantasy land window, whose close shows the total too. Both
 * paths end in ShowGameFinale, which invokes the stored callback, refreshes the best score and
 * enables replay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class HudController : MonoBehaviour
{
    public delegate void OnScoreDisplayFinished();

    private OnScoreDisplayFinished  m_onDisplayScoreFin;
    public HudBestScore             BestScore;
    public HudScoreFeedback         TotalScore;
    public HudTableArea             Table;
    public Button                   PlayAgain;
    public HudSoundButton           SoundButton;
    public HudFantasyLandWindow     FantasyLand;
    public HudExitPopUp             ExitWindow;
    public Sprite                   CardBack;
    public Image                    Scoring;
    public HudPerLineScore          PerLineScore;
    
    
	public void Setup(OnScoreDisplayFinished del)
    {
        m_onDisplayScoreFin = del;
        // The card back sprite is static on HudCard, so it is set before the table and its cards
        // are set up.
        HudCard.CardBack = CardBack;
        
        TotalScore.Setup();
        BestScore.Setup();
        FantasyLand.Setup();
        SoundButton.Setup();
        ExitWindow.Setup();
        DisableReplay();
        Table.Setup();
    }

    public void OnNewGame()
    {
        PerLineScore.Hide();
        Table.OnNewGame();
        DisableReplay();
        TotalScore.Hide();
    }

	public void OnEndGame(GameScores score)
    {
        if (score.m_bIsFoul == false)
        {
            PerLineScore.Show();
        }
        
        Table.ShowScore(score, new HudBonusees.OnEndedShowScore(OnBonusesShowEnded));
    }

    /// <summary>
    /// This runs 1.4 s after the total appears. The stored callback runs before the best score is
    /// reread from save data.
    /// </summary>
    IEnumerator ShowGameFinale()
    {
        yield return new WaitForSeconds(1.4f);
        m_onDisplayScoreFin();
        BestScore.UpdateBestScore();
        EnableReplay();
    }

    public void OnFantasyLandClose()
    {
        PlayDefaultSound();
        FantasyLand.CloseWindow();
        GameScores score = GameManager.s_gameManager.GameRules.GetGameScore();
        TotalScore.Show(score);
        StartCoroutine(ShowGameFinale());
    }

    /// <summary>
    /// Reached from either the bonus reveal or the foul sequence. The score is fetched again from
    /// the game rules rather than passed in.
    /// </summary>
    public void OnBonusesShowEnded()
    {
        GameScores score = GameManager.s_gameManager.GameRules.GetGameScore();
        if (score.m_bIsFantasyLand == false)
        {
            TotalScore.Show(score);
            StartCoroutine(ShowGameFinale());
        }
        else
        {
            FantasyLand.ShowWindow();
        }
    }


    public void EnableReplay()
    {
        // Replay stays hidden in Skillz matches, where the back button also opens the exit popup
        // instead of leaving to the main menu.
        if (Utils.s_bIsSkillZGame == false)
        {
            PlayAgain.gameObject.SetActive(true);
        }
    }

    void DisableReplay()
    {
        PlayAgain.gameObject.SetActive(false);
    }

    public void BackButtonPressed()
    {
        PlayDefaultSound();
        if (Utils.s_bIsSkillZGame == true)
        {
            ExitWindow.Show();
        }
        else
        {
            GameManager.s_gameManager.ExitToMM();
        }
    }

    public void OnPlayAgainPressed()
    {
        PlayDefaultSound();
        GameManager.s_gameManager.NewGame();
    }

    public void OnScoringButPressed()
    {
        PlayDefaultSound();
        Scoring.gameObject.SetActive(true);
    }

    public void OnScoringButRelease()
    {
        Scoring.gameObject.SetActive(false);
    }

    void PlayDefaultSound()
    {
        SoundManager.s_soundManager.PlayDefaultSound();
    }
}
