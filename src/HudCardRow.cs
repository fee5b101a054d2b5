/*
 * Handles cards dropped onto rows of slots. HudCardRow receives the UI drop, asks its subclass for
 * the first free slot and places the dragged card there. HudTableRow supplies that slot from its
 * CardSlots array, and it also toggles, clears, locks and fouls its slots. A static flag, shared
 * by every row, records whether any row has accepted a drop since the last drag began.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HudCardRow : MonoBehaviour, IDropHandler
{
    /// <summary>
    /// This is reset when a drag begins and set when a drop lands in a free slot. The dealing area
    /// reads it to decide whether to return a card.
    /// </summary>
    protected static bool       m_bHitSomething;

    /// <summary>
    /// A base row has no slots, so a drop on it places nothing.
    /// </summary>
    public virtual HudCardSlot GetNextAvaliableSlot()
    {
        return null;
    }

    // We hit something!!
    public void OnDrop(PointerEventData data)
    {
        HudCardSlot slot = GetNextAvaliableSlot();
        if (slot != null)
        {
            slot.OnPlaceInSlot();
            m_bHitSomething = true;
        }
    }

    public virtual void OnDragBegan(bool bBegan)
    {
        m_bHitSomething = false;
    }
}

public class HudTableRow : HudCardRow
{
    public HudCardSlot[]              CardSlots;
    

    public void Setup()
    {
        HudCard.RegisterOnDragBegin(OnDragBegan);
        int nLen = CardSlots.Length;
        for (int i = 0; i < nLen; i++)
        {
            CardSlots[i].Setup(this);
        }
    }

    public override void OnDragBegan(bool bBegan)
    {
        base.OnDragBegan(bBegan);
        int nLen = CardSlots.Length;
        for (int i = 0; i < nLen; i++)
        {
            if (CardSlots[i].IsHandLocked() == false)
            {
                // While a drag runs, unlocked table cards stop taking raycasts so that the drop
                // reaches the row underneath. Locked cards are left as they are.
                CardSlots[i].Card.CardFace.raycastTarget = !bBegan;
            }
        }
    }

    public void OnNewGame()
    {
        int nLen = CardSlots.Length;
        for (int i = 0; i < nLen; i++)
        {
            CardSlots[i].ClearCard();
        }
    }

    public override HudCardSlot GetNextAvaliableSlot()
    {
        int nLen = CardSlots.Length;
        for (int i = 0; i < nLen; i++)
        {
            // Slots fill in array order. With slots 0 and 1 filled, slot 2 is returned. A full row
            // returns null, so the drop is ignored.
            if (CardSlots[i].IsOccupied() == false)
            {
                return CardSlots[i];
            }
        }

        return null;
    }

    public void LockHands()
    {
        int nLen = CardSlots.Length;
        for (int i = 0; i < nLen; i++)
        {
            // Only filled slots are locked, so empty ones stay open for later hands.
            if (CardSlots[i].IsOccupied() == true)
            {
                CardSlots[i].LockHand();
            }
        }
    }

    public void OnFoul()
    {
        int nLen = CardSlots.Length;
        for (int i = 0; i < nLen; i++)
        {
            CardSlots[i].OnFoul();
        }
    }
}
