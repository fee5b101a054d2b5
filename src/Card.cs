/*
 * Serializable card record holding a rank value, face sprite and suit.
 */
using System;
using UnityEngine;

[Serializable]
public class Card
{
	public byte m_nValue;
	public Sprite m_sprite;
	public eSuitTypes m_suit;
}
