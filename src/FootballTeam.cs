/// <summary>
/// Two values, numbered 0 and 1 in the order declared.
/// </summary>
public enum FootballTeam
{
    Esteghlal,
    Persepolis
}
