using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A card of a slot. While dragged it carries its Card; the slot that takes the drop shows that Card and
/// the dragged one is hidden, so each HudCard stays in its own slot.
/// </summary>
public class HudCard : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void OnDragBegin(bool bBegan);
    public delegate void OnCardEvent();

    public static Sprite                    CardBack;
    public static HudCard                   m_itemBeingDragged;
    public static int                       s_LastRowIndx;

    private static OnDragBegin              s_onDragBegin;
    private static OnCardEvent              s_onCardPlaced;
    private static OnCardEvent              s_onCardOOB;

    public Image                            CardFace;

    private Card                            m_card;
    private HudCardSlot                     m_slot;
    private int                             m_nRowIndx;
    private bool                            m_bTakenByOtherSlot;

    public static void RegisterOnDragBegin(OnDragBegin del)
    {
        s_onDragBegin += del;
    }

    public static void RegisterCardPlaced(OnCardEvent del)
    {
        s_onCardPlaced += del;
    }

    public static void RegisterCardOOB(OnCardEvent del)
    {
        s_onCardOOB += del;
    }

    public static void OnUnregisterDelegates()
    {
        s_onDragBegin = null;
        s_onCardPlaced = null;
        s_onCardOOB = null;
    }

    public void EnableRaycast(bool bEnable)
    {
        CardFace.raycastTarget = bEnable;
    }

    public Card GetCard()
    {
        return m_card;
    }

    /// <summary>
    /// A dealt card shows its back and can't be picked up until every card of the hand is flipped.
    /// </summary>
    public void SetCard(Card card)
    {
        m_card = card;
        CardFace.sprite = CardBack;
        EnableRaycast(false);
        gameObject.SetActive(true);
    }

    public void FlipCard()
    {
        CardFace.sprite = m_card.m_sprite;
        SoundManager.s_soundManager.PlayFlipCard();
    }

    public void OnAllCardsFlipped()
    {
        EnableRaycast(true);
    }

    public void OnNewGame(HudCardSlot slot)
    {
        m_slot = slot;
        CardFace.color = Color.white;
    }

    public void OnFoul()
    {
        CardFace.color = Color.gray;
    }

    public void OnCardPlacedInSlot(HudCardSlot slot)
    {
        m_card = m_itemBeingDragged.m_card;
        CardFace.sprite = m_card.m_sprite;
        gameObject.SetActive(true);
        m_itemBeingDragged.m_bTakenByOtherSlot = m_itemBeingDragged != this;
    }

    /// <summary>
    /// The card's row takes the dealing row's place (s_LastRowIndx) while dragging, so it is drawn above
    /// the other rows.
    /// </summary>
    public void OnBeginDrag(PointerEventData data)
    {
        m_itemBeingDragged = this;
        m_bTakenByOtherSlot = false;
        m_nRowIndx = m_slot.transform.parent.GetSiblingIndex();
        m_slot.transform.parent.SetSiblingIndex(s_LastRowIndx);
        s_onDragBegin(true);
        SoundManager.s_soundManager.PlayPickCard();
    }

    public void OnDrag(PointerEventData data)
    {
        transform.position = data.position;
    }

    /// <summary>
    /// The dealing area takes the card back when no row took it, before the card goes back to its slot.
    /// </summary>
    public void OnEndDrag(PointerEventData data)
    {
        s_onCardOOB();
        if (m_bTakenByOtherSlot)
        {
            gameObject.SetActive(false);
        }
        transform.position = m_slot.transform.position;
        m_slot.transform.parent.SetSiblingIndex(m_nRowIndx);
        m_itemBeingDragged = null;
        s_onDragBegin(false);
        SoundManager.s_soundManager.PlayCardDrop();
        s_onCardPlaced();
    }
}
