/// <summary>
/// Declares no members, so a variable of it holds 0.
/// </summary>
public enum DamageState
{
}
