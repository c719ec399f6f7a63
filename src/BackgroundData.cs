/*
 * Serializable entry for one background: its prefab, unlock rank, price and description, plus one
 * sprite for each display state.
 */
using UnityEngine;

[System.Serializable]
public class BackgroundData
{
    public BackgroundType backgroundType;
    [SerializeField]
    public GameObject backgroundPrefab;
    public int rankToUnlock;
    public int price;
    public string desc;
    public Sprite lockedSprite;
    public Sprite activeSprite;
    public Sprite inactiveSprite;
    public Sprite downSprite;
    public Sprite usedSprite;
}
