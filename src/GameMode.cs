/// <summary>
/// Three modes, 0 to 2; GameModeSelector saves strings, not these values.
/// </summary>
public enum GameMode
{
    Normal,
    Football,
    Police
}
