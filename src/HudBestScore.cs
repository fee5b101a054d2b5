/*
 * Shows the saved best score on the HUD. Awake fills in the label text. Setup writes the score
 * only once a game has been played, and UpdateBestScore always writes it and sets the animator's
 * show flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudBestScore : MonoBehaviour
{
    public Text         BestScoreStat;
    public Text         BestScore;
    public Animator     Animator;

    void Awake()
    {
        BestScoreStat.text = Utils.s_BestScore;
    }

    public void Setup()
    {
        if (Save.s_SaveData.HasPlayedOneGame() == true)
        {
            UpdateBestScore();
        }
    }

    public void UpdateBestScore()
    {
        BestScore.text = string.Empty + Save.s_SaveData.GetBestScore();
        Animator.SetBool(Utils.s_show, true);
    }
}
