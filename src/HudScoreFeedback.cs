/*
 * Shows the end-of-game total with a foul or congratulation message and matching sounds. Show
 * fills in the texts and starts a delayed reveal that shows the message after 0.7 s. For scores
 * above the valid-hand threshold, the reveal also plays fireworks and sets the animator's show
 * flag. Hide clears the flag and deactivates the texts and panel 0.1 s later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HudScoreFeedback : MonoBehaviour
{

    public Text             TotalScoreStat;
    public Text             Feedback;
    public Text             TotalScore;
    public Animator         Animator;
    public AudioClip        FoulAudio;
    public AudioClip        VictoryAudio;
    public AudioClip        FireworksAudio;

    public void Setup()
    {
        TotalScoreStat.text = Utils.s_TotalScore;
        Feedback.gameObject.SetActive(false);
    }

    public void Show(GameScores score)
    {
        gameObject.SetActive(true);
        if (score.m_bIsFoul == true)
        {
            PlayFoulSound();
            Feedback.text = Utils.s_foul;
        }
        else
        {
            PlayVictorySound();
            Feedback.text = Utils.s_congrats;
        } 

        TotalScore.text = score.m_nTotalScore + string.Empty;
        TotalScore.gameObject.SetActive(true);
        // Confetti needs a total strictly above GameRules.VALID_HAND_SCORE. A total equal to it
        // gets the message but no fireworks.
        StartCoroutine(ShowFeedback(score.m_nTotalScore > GameRules.VALID_HAND_SCORE));
    }

    IEnumerator ShowFeedback(bool bShowConfetti)
    {
        yield return new WaitForSeconds(0.7f);
        Feedback.gameObject.SetActive(true);
        if (bShowConfetti == true)
        {
            PlayFireworksSound();
            Animator.SetBool(Utils.s_show, true);
        }
    }

    IEnumerator HideFeedBack()
    {
        Animator.SetBool(Utils.s_show, false);
        yield return new WaitForSeconds(0.1f);
        Feedback.gameObject.SetActive(false);
        TotalScore.gameObject.SetActive(false);    
        gameObject.SetActive(false);
    }

    public void Hide()
    {
        // A coroutine cannot run on an inactive object, so Hide does nothing when the panel is
        // already off.
        if(gameObject.activeInHierarchy)
        {
            StartCoroutine(HideFeedBack());
        }
    }

    void PlayVictorySound()
    {
        SoundManager.s_soundManager.PlaySound(VictoryAudio);
    }

    void PlayFoulSound()
    {
        SoundManager.s_soundManager.PlaySound(FoulAudio);
    }

    void PlayFireworksSound()
    {
        SoundManager.s_soundManager.PlaySound(FireworksAudio);
    }
}
