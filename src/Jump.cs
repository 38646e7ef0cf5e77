/// <summary>
/// People.isJumper codes for the figure of a passenger leaving the taxi.
/// </summary>
public static class Jump
{
	/// <summary>
	/// Not tracked by PeopleManager, and destroyed when it deactivates.
	/// </summary>
	public const int GoingDown = 2;
}
