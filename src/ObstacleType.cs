/// <summary>
/// Null is the default 0; Passed jolts the car only for Pit and SpeedBump.
/// </summary>
public enum ObstacleType
{
    Null,
    Car,
    ParkedCar,
    Pit,
    SpeedBump,
    NoStoppingSign,
    ZebraCrossing,
    Crossroads,
    Ambulance,
    FireEngine,
    Police,
    SuspiciousCar
}
