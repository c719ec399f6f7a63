/// <summary>
/// Four shop popup kinds: powerup, bg, character and achievement, in lowercase.
/// </summary>
public enum UIShopPopupType
{
    powerup,
    bg,
    character,
    achievement
}
