/// <summary>
/// Three speed states. Normal, the first, is the default 0.
/// </summary>
public enum CarSpeedState
{
    Normal,
    Stopped,
    InRush
}
