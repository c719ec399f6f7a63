/// <summary>
/// Playable characters, with unlock flags saved under keys built from these member names.
/// </summary>
public enum CharacterType
{
    mea,
    bertha,
    biu,
    cebol
}
