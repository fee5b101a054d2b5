/*
 * Holds one card position. It wraps a HudCard, remembers its row and a lock flag, and forwards
 * new-game, foul, raycast and placement calls to the card. ClearCard hides the card, unlocks the
 * slot, re-enables raycasts and then reruns the new-game setup, which reactivates the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudCardSlot : MonoBehaviour
{

    public enum eCardSlotType
    {
        eCardSlotTable,
        eCardSlotDealt,
    }
    
    public HudCard                          Card;

    private HudCardRow                      m_tableRow;
    private Image                           CardSlot;
    private bool                            m_bLocked;
    public eCardSlotType                    SlotType;



    private void Awake()
    {
        CardSlot = GetComponent<Image>();
    }

    public void Setup(HudCardRow row)
    {
        m_tableRow = row;
    }

    public void OnNewGame()
    {
        gameObject.SetActive(true);
        Card.OnNewGame(this);
    }

    public void OnFoul()
    {
        Card.OnFoul();
    }

    public void ClearCard()
    {
        Card.gameObject.SetActive(false);
        m_bLocked = false;
        Card.EnableRaycast(true);
        OnNewGame();
    }

    public bool IsHandLocked()
    {
        return m_bLocked;
    }

    public void LockHand()
    {
        m_bLocked = true;
        Card.EnableRaycast(false);
    }

    public bool IsOccupied()
    {
        // The card being dragged out of this slot counts as empty, so the slot can be offered
        // again for a drop.
        if(HudCard.m_itemBeingDragged == Card)
        {
            return false;
        }

        return Card.gameObject.activeInHierarchy;
    }

    public void EnableCardRaycast(bool bEnable)
    {
        Card.EnableRaycast(bEnable);
    }

    public void OnPlaceInSlot()
    {
        Card.OnCardPlacedInSlot(this);
    }

    public void DisableSlot()
    {
        gameObject.SetActive(false);
    }
}
