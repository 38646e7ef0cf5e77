/// <summary>
/// Three states numbered 0 to 2; Normal is the default value 0.
/// </summary>
public enum GameState
{
    Normal,
    NoStopping,
    ZebraCrossing
}
