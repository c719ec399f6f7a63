/// <summary>
/// Powerups, with saved states keyed by these member names.
/// </summary>
public enum PowerupType
{
    shield,
    multiplier,
    revive
}
