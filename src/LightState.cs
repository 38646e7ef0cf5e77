/// <summary>
/// Two states: Red is 0 and so the default, Green is 1.
/// </summary>
public enum LightState
{
    Red,
    Green
}
