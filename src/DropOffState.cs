/// <summary>
/// GetOff is set equal to Normal, so both are 0 and JumpOff is 1.
/// </summary>
public enum DropOffState
{
    Normal,
    GetOff = Normal,
    JumpOff
}
