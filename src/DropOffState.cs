public enum DropOffState
{
    Normal,
    GetOff,
    JumpOff
}
