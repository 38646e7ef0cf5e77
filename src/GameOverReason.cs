/// <summary>
/// Five reasons numbered 0 to 4, with Debugging as the default 0.
/// </summary>
public enum GameOverReason
{
    Debugging,
    RunOutOfLives,
    CrashObstacle,
    CrashCar,
    Police
}
