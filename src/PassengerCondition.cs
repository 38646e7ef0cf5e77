/// <summary>
/// Young is 0 and the default value, so Normal is 2, not 0.
/// </summary>
public enum PassengerCondition
{
    Young,
    Old,
    Normal
}
