/*
 * Reveals the bottom, middle and top bonus scores one after another, each with a sound, and then
 * calls back the caller. ShowScores activates the panel, fills in the three values, stores the
 * callback and starts the timed reveal. HideScores only deactivates the panel.
 */
using UnityEngine;
using System.Collections;

public class HudBonusees : MonoBehaviour
{

    public delegate void OnEndedShowScore();
    private OnEndedShowScore m_onEndedScore;

    public AudioClip BonusAudio;

    public HudBonusScore BottomScore;
    public HudBonusScore MiddleScore;
    public HudBonusScore TopScore;
   
	public void ShowScores(GameScores score, OnEndedShowScore del)
    {
        gameObject.SetActive(true);
        BottomScore.SetScore(score.m_nBottomRow);
        MiddleScore.SetScore(score.m_nMiddleRow);
        TopScore.SetScore(score.m_nTopRow);
        m_onEndedScore = del;
        StartCoroutine(ShowScores());
    }

    /// <summary>
    /// Each step waits 0.5 s. The bottom score appears at 0.5 s, the middle at 1.0 s, the top at
    /// 1.5 s, and the stored callback runs at 2.0 s.
    /// </summary>
    IEnumerator ShowScores()
    {
        yield return new WaitForSeconds(0.5f);
        BottomScore.ShowScore();
        PlayBonusScore();

        yield return new WaitForSeconds(0.5f);
        MiddleScore.ShowScore();
        PlayBonusScore();

        yield return new WaitForSeconds(0.5f);
        TopScore.ShowScore();
        PlayBonusScore();

        yield return new WaitForSeconds(0.5f);

        m_onEndedScore();
    }

	public void HideScores()
    {
        gameObject.SetActive(false);
    }

    void PlayBonusScore()
    {
        SoundManager.s_soundManager.PlaySound(BonusAudio);
    }
}
