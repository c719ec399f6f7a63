/// <summary>
/// Lock state per background, saved by its int value, so member order matters.
/// </summary>
public enum BackgroundAvaibilityState
{
    locked,
    unlocked
}
