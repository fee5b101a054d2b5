/*
 * Declares a HudCard subtype for dealt cards that adds nothing to it.
 */
using UnityEngine;

public class HudDealCard : HudCard
{
    
}
