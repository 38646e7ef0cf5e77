/// <summary>
/// Three values. DontStopSign is first, so it is the default 0.
/// </summary>
public enum BrakeAreas
{
    DontStopSign,
    SpeedBump,
    Crosswalk
}
