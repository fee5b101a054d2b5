/*
 * Shows discarded cards in a panel: Show activates it, marks the button pressed by its scale, and
 * gives one image the sprite of each discarded card in order; Hide restores the scale and
 * deactivates the panel and the first four images.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudDiscardedCards : MonoBehaviour
{
	public Image[] DiscardedCards;
	public RectTransform DiscardedButton;

	public void ShowDiscardedCards() {
		this.gameObject.SetActive (true);
		DiscardedButton.localScale = Utils.s_buttonPressedScale;
		int nDiscardedCards = GameManager.s_gameManager.CardDeckCont.GetNoOfDiscardedCards();
		for(int i = 0; i < nDiscardedCards;++i){
			DiscardedCards[i].sprite = GameManager.s_gameManager.CardDeckCont.GetDiscardedCard(i).m_sprite;
			DiscardedCards[i].gameObject.SetActive(true);
		}
	}

	public void HideDiscardedCards() {
		DiscardedButton.localScale = Vector3.one;
		this.gameObject.SetActive (false);
		for(int i = 0; i < 4;++i){
			DiscardedCards[i].gameObject.SetActive(false);
		}
	}
}
