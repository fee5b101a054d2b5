/*
 * Groups the dealing area, the table rows and the bonus panel. Setup passes OnSetLock to the
 * dealing area, so pressing set locks every filled table slot. OnNewGame hides the bonuses and
 * clears the deal and table slots. ShowScore either marks every row as fouled and calls back after
 * 1.5 s, or hands the score and callback to the bonus reveal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HudTableArea : MonoBehaviour
{
    public HudDealingArea                   DealtingArea;
    public HudTableRow[]                    TableRows;
    public HudBonusees                      Bonuses;
    
    public void Setup()
    {
        DealtingArea.Setup(OnSetLock);
        int nLenRows = TableRows.Length;
        for (int i = 0; i < nLenRows; i++)
        {
            TableRows[i].Setup();
        }
    }

    public void OnNewGame()
    {
        Bonuses.HideScores();
        DealtingArea.OnNewGame();
        int nLenRows = TableRows.Length;
        for (int i = 0; i < nLenRows; i++)
        {
            TableRows[i].OnNewGame();
        }
    }

    IEnumerator FoulSeq(GameScores score, HudBonusees.OnEndedShowScore del)
    {
        int nLen = TableRows.Length;
        for (int i = 0; i < nLen; i++)
        {
            TableRows[i].OnFoul();
        }
        yield return new WaitForSeconds(1.5f);
        del();
    }

	public void ShowScore(GameScores score, HudBonusees.OnEndedShowScore del)
    {
        if(score.m_bIsFoul == true)
        {
           // In the foul path no bonus values are shown. The callback still fires, so the
           // end-of-game flow continues the same way.
           StartCoroutine(FoulSeq(score, del));
        }
        else
        {
            Bonuses.ShowScores(score, del);
        }
    }

    /// <summary>
    /// Appends each slot's card row by row in array order, whether or not the slot is filled. The
    /// list is not cleared first, so the caller's existing entries stay ahead of these.
    /// </summary>
    public void GetRows(ref List<Card> list)
    {
        int nLenRows = TableRows.Length;
        int nLenSlots = 0;

        for (int i = 0; i < nLenRows; i++)
        {
            HudTableRow row = TableRows[i];
            nLenSlots = row.CardSlots.Length;
            for (int j = 0; j < nLenSlots; j++)
            {
                list.Add(row.CardSlots[j].Card.GetCard());
            }
        }
    }

    void OnSetLock()
    {
        int nLenRows = TableRows.Length;
        for (int i = 0; i < nLenRows; i++)
        {
            TableRows[i].LockHands();
        }
    }
}
