/*
 * Manages dealt cards before they move to the table. HudDealSlot adds a card-present check.
 * HudDealingArea registers drag, placed and out-of-bounds handlers with HudCard, fills slots from
 * dealt cards and flips them in sequence. It enables the set button once enough cards have been
 * placed. On set, it discards the leftover card, disables the outer slots and locks the table rows
 * through the stored callback. A card released over no row goes back to the first free deal slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class HudDealSlot : HudCardSlot
{
    private HudDealingArea          m_dealingArea;

    /// <summary>
    /// Unlike IsOccupied, this counts a card still being dragged as present, so it reports where
    /// cards actually rest.
    /// </summary>
    public bool HasCard()
    {
        return Card.gameObject.activeInHierarchy;
    }
}

public class HudDealingArea : HudCardRow
{
    public delegate void OnSetPressed();

    public AudioClip                        SetClip;
    public AudioClip                        ThirdCardClip;
    public HudDealSlot[]                    DealtSlots;
    public HudSetButton                     SetButton;
    public HudMoveFeeback                   MoveFeedbackMsg;
    public HudDiscardedCards                DiscardedCards;
    public GameObject                       DiscardedCardsBut;
    private OnSetPressed                    m_onSetPressed;

    private void Awake()
    {
        // Deal place holders
        int nSlot = DealtSlots.Length;
        for (int i = 0; i < nSlot; i++)
        {
            // Dealt cards start hidden until a card is dealt into them.
            DealtSlots[i].Card.gameObject.SetActive(false);
        }
    }
    

    public void Setup(OnSetPressed del)
    {
        m_onSetPressed = del;
        HudCard.RegisterOnDragBegin(OnDragBegan);
        HudCard.RegisterCardPlaced(OnCardPlaced);
        HudCard.RegisterCardOOB(OnCardOOB);
        HudCard.s_LastRowIndx = this.transform.GetSiblingIndex();

        int nSlot = DealtSlots.Length;
        for (int i = 0; i < nSlot; i++)
        {
            DealtSlots[i].Setup(this);
        }
    }

    public void OnNewGame()
    {
        EnableDiscardedCards(false);
        EnableSet(false);
        int nSlot = DealtSlots.Length;
        for (int i = 0; i < nSlot; i++)
        {
            DealtSlots[i].OnNewGame();
        }
    }

    /******* Interface Functions ********/
    public override void OnDragBegan(bool bBegan)
    {
        base.OnDragBegan(bBegan);
        int nSlot = DealtSlots.Length;
        for (int i = 0; i < nSlot; i++)
        {
            DealtSlots[i].EnableCardRaycast(!bBegan);
        }
    }

    public override HudCardSlot GetNextAvaliableSlot()
    {
        int nSlot = DealtSlots.Length;
        int nHandNo = Utils.HAND_NO;
        int nIndx = 0;
        
        // In the first hand every slot can take a card, from 0 to nSlot - 1. In later hands the
        // search runs from 1 to Utils.HAND_NO, so slot 0 is skipped.
        if (GameManager.s_gameManager.IsFirstHand())
        {
            nHandNo = nSlot - 1;
        }
        else
        {
            nIndx++;  // Don't include first slot after the first hand
        }
        
        
        for (int i = nIndx; i <= nHandNo; i++)
        {
            if (DealtSlots[i].IsOccupied() == false)
            {
                return DealtSlots[i];
            }
        }

        return null;
    }

    public void SetDealCard(int nHandNo, int nCardPos, Card card)
    {
        // Hands after the first are shifted one slot right to match the search range. For example,
        // card 0 of hand 2 goes into slot 1.
        if (nHandNo == 0)
        {
            DealtSlots[nCardPos].Card.SetCard(card);
        }
        else
        {
            DealtSlots[nCardPos +1].Card.SetCard(card);
        }
        
    }

    /// <summary>
    /// Flips each occupied card 0.1 s apart. Only after the whole first pass does a second pass
    /// tell every occupied card that all flips are done.
    /// </summary>
    IEnumerator FlipCards()
    {
        int nSlot = DealtSlots.Length;
        for(int i =0; i < nSlot; i++)
        {
            if(DealtSlots[i].IsOccupied() == true)
            {
                DealtSlots[i].Card.FlipCard();
                yield return new WaitForSeconds(0.1f);
            }
        }

        for (int i = 0; i < nSlot; i++)
        {
            if (DealtSlots[i].IsOccupied() == true)
            {
                DealtSlots[i].Card.OnAllCardsFlipped();
            }
        }
    }

    public void OnCardsDealt()
    {
        StartCoroutine(FlipCards());
    }

    public void OnCardPlaced()
    {
        // See if we can show the set button
        int nOccupiedNo = 0;
        int nSlot = DealtSlots.Length;
        for (int i = 0; i < nSlot; i++)
        {
            if (DealtSlots[i].HasCard() == true)
            {
                ++nOccupiedNo;
            }
        }

        GameManager gmMgr = GameManager.s_gameManager;

        // First hand: set is enabled only when every deal slot is empty. Later hands: exactly one
        // card left enables set and hides the move message. No cards left keeps set off, shows the
        // message and plays the third-card sound. Two or more keeps set off.
        if (gmMgr.IsFirstHand())
        { 
            if(nOccupiedNo == 0)
            {
                EnableSet(true);
                if(gmMgr.TutorialManager != null)
                {
                    gmMgr.TutorialManager.OnFirstHandReadyToSet();
                }
            }
            else
            {
                EnableSet(false);
            }
        }
        else
        {
            if (nOccupiedNo == 1)
            {
                EnableSet(true);
                MoveFeedbackMsg.Show(false);
            }
            else
            {
                EnableSet(false);
                if(nOccupiedNo == 0)
                {
                    MoveFeedbackMsg.Show(true);
                    PlayThirdCardSound();
                }
            }
        }
    }

    void EnableDiscardedCards(bool bEnable)
    {
        DiscardedCardsBut.SetActive(bEnable);
    }

    void EnableSet(bool bEnable)
    {
        SetButton.Enable(bEnable);
    }

    void DiscardUnUsedCard()
    {
        int nSlot = DealtSlots.Length;
        for (int i = 0; i < nSlot; i++)
        {
            if (DealtSlots[i].HasCard() == true)
            {
                HudCard card = DealtSlots[i].Card;
                GameManager.s_gameManager.CardDeckCont.DiscardCard(card.GetCard());
                card.gameObject.SetActive(false);
                // Only the first remaining card is discarded.
                break;   // One extra card for now in first hand ( so only one will be unused )
            }
        }

        // The outer slots stay disabled until OnNewGame reactivates them through each slot's
        // new-game setup.
        DealtSlots[0].DisableSlot();
        DealtSlots[nSlot - 1].DisableSlot();
    }

    public void OnPlayerPressedSet()
    {
        SetButton.Enable(false);
        SoundManager.s_soundManager.PlaySound(SetClip);

        GameManager gmMgr = GameManager.s_gameManager;
        // Order matters. The game manager is told first, then the table rows lock through the
        // callback, then the leftover card is discarded, so the discard count is read after that
        // discard.
        gmMgr.OnSetPressed();
        m_onSetPressed(); // Cards on table lock

        DiscardUnUsedCard();

        // Handle rules for delaer option discard cards
        uint uiDicardedCards = (uint)gmMgr.CardDeckCont.GetNoOfDiscardedCards();
        if(uiDicardedCards > 0)
        {
            EnableDiscardedCards(true);
        }
    }

    // The card was drag but release in the deal slot
    public void OnCardOOB()
    {
        // Make sure not table slot was hit
        if (HudCardRow.m_bHitSomething == false)
        {
            HudCardSlot slot = GetNextAvaliableSlot();
            if (slot != null)
            {
                slot.OnPlaceInSlot();
            }
        }
    }

    public void OnDiscardedCardsPressed()
    {
        SoundManager.s_soundManager.PlayDefaultSound();
        DiscardedCards.ShowDiscardedCards();
    }

    public void OnDiscardedCardsReleased()
    {
        DiscardedCards.HideDiscardedCards();
    }

    void PlayThirdCardSound()
    {
        SoundManager.s_soundManager.PlaySound(ThirdCardClip);
    }
}
