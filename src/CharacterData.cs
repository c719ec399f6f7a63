/*
 * Serializable entry for one character: unlock rank, price and description, one sprite for each
 * state, a portrait and a name sprite.
 */
using UnityEngine;

[System.Serializable]
public class CharacterData
{
    public CharacterType characterType;

    public int rankToUnlock;
    public int price;
    public string desc;

    public Sprite activeSprite;
    public Sprite inactiveSprite;
    public Sprite downSprite;
    public Sprite lockedSprite;
    public Sprite portraitSprite;

    public Sprite nameSprite;


}
