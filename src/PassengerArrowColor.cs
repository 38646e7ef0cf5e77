/// <summary>
/// Three colours numbered 0 to 2, from Green up to Red.
/// </summary>
public enum PassengerArrowColor
{
    Green,
    Yellow,
    Red
}
