/*
 * Serializable settings for one powerup, found by type in PowerupLibrary. IncreaseRank compares
 * rankToUnlock with the player's rank.
 */
using UnityEngine;

[System.Serializable]
public class PowerupData
{
    public PowerupType powerupType;
    public int rankToUnlock;
    public int priceToUnlock;
    public int price;
    public string desc;
    public Sprite lockedSprite;
    public Sprite activeSprite;
    public Sprite inactiveSprite;
    public Sprite downSprite;
    public Sprite usedSprite;
}
