/// <summary>
/// Backgrounds: the saved selection is the int value, and saved lock states are keyed by member
/// name.
/// </summary>
public enum BackgroundType
{
    bg1,
    bg2
}
