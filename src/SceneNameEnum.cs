/// <summary>
/// Scene names; Initialize, as a string, names the first scene loaded.
/// </summary>
public enum SceneNameEnum
{
    Initialize,
    Load
}
