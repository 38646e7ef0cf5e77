/// <summary>
/// Four values. Ambulance is first, so it is the default 0.
/// </summary>
public enum DangerElements
{
    Ambulance,
    FireEngine,
    Thief,
    Police
}
