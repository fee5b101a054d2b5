/*
 * Bonus score label: SetScore fills the text and hides it until ShowScore.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudBonusScore : MonoBehaviour
{
	public Text Score;

	public void SetScore(int nScore) {
		Score.text = string.Empty + nScore;
		this.gameObject.SetActive (false);
	}

	public void ShowScore() {
		this.gameObject.SetActive (true);
	}

	public void HideScore() {
		this.gameObject.SetActive (false);
	}
}
