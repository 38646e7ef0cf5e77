/// <summary>
/// Four colours. Null is first, so it is the default 0.
/// </summary>
public enum DropOffColour
{
    Null,
    Green,
    Yellow,
    Red
}
