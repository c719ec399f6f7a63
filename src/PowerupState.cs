/// <summary>
/// Powerup progress, saved by its int value, so member order matters.
/// </summary>
public enum PowerupState
{
    locked,
    unlocked,
    bought
}
