/*
 * Declares the quest kinds as an int-backed enum with no explicit values, so they are numbered
 * from zero in declaration order. Most kinds come in pairs: a base member plus a OneGame member.
 * Many of these pairs are declared side by side, but some OneGame members are listed apart from
 * their base member near the end.
 */
using UnityEngine;

public enum QuestType
{
    /// <summary>
    /// CoverDistance is 0, and each later member is one more than the one before it.
    /// </summary>
    CoverDistance,
    CoverDistanceOneGame,
    CoverDistanceWithoutBrake,
    CoverDistanceWithoutGas,
    CoverDistanceWithoutHorn,
    CoverDistanceWithoutAnything,
    CoverDistanceWithoutPickupAnyPassengersOneGame,

    TakePassengersToDestination,
    TakePassengersToDestinationOneGame,

    PickUpPassengers,
    PickUpPassengersOneGame,

    MakeMoney,
    MakeMoneyOneGame,

    Crash,
    CrashNotToBlame,
    CrashObstacle,
    CrashObstacleAfter,
    CrashBetween,
    CrashBeforeRedLight,

    PassRedLight,
    PassRedLightOneGame,

    PassGreenLight,
    PassGreenLightOneGame,

    NearMiss,
    NearMissOneGame,

    NearMissObstacle,
    NearMissObstacleOneGame,

    NearMissInFrontOfPolice,
    NearMissInFrontOfPoliceOneGame,

    Horn,
    HornOneGame,

    HornNearJustMarried,
    HornNearJustMarriedOneGame,

    HornNearDontHorn,
    HornNearDontHornOneGame,

    AvoidAmbulance,

    AvoidFireTruck,

    GetTicket,
    GetTicketOneGame,

    FleePolice,

    GetArrested,
    PickUpVIPPassenger,
    PickUpVIPPassengerExactlyOneGame,

    Brake,
    BrakeOneGame,

    BrakeBehindArea,
    BrakeBehindAreaOneGame,

    FallIntoPit,

    ServiceYourCar,

    DontHornNearDontHornSign,

    DestroyYourCar,

    TakeOffPassengersInCertainSection,
    TakeOffPassengersInCertainSectionOneGame,

    TakeOffPassengersOutOfArea,
    TakeOffPassengersOutOfAreaOneGame,

    FreakOutPassengers,
    FreakOutPassengersOneGame,

    ScareBeggerAway,
    FastPassAreas,

    PickUpCertainPassengers,
    PickUpCertainPassengersOneGame,

    PickUpMultipleSamePassengersAtSameTime,
    PickUpMultipleSamePassengersAtSameTimeOneGame,

    DontPickUpCertainPassengers,
    DontPickUpCertainPassengersOneGame,

    PickUpPassengersByGender,
    PickUpPassengersByGenderOneGame,

    PlayGames,

    BuySomething,

    CoverDistanceWithSpecificNumberOfPassengers,
    CoverDistanceWithSpecificNumberOfPassengersOneGame,

    /// <summary>
    /// From here on, pairs are split. CrashOneGame is 79 while Crash is 13.
    /// CoverDistanceWithoutPickupAnyPassengers, at 78, comes after its OneGame member, which is 6.
    /// Inserting any member above a point renumbers everything after it.
    /// </summary>
    FinishQuest,
    Upgrade,
    Wait,
    CoverDistanceWithoutBrakeOneGame,
    CoverDistanceWithoutGasOneGame,
    CoverDistanceWithoutHornOneGame,
    CoverDistanceWithoutAnythingOneGame,
    CoverDistanceWithoutPickupAnyPassengers,
    CrashOneGame,
    CrashObstacleOneGame,
    CrashObstacleAfterOneGame,
    CrashBetweenOneGame,
    CrashBeforeRedLightOneGame,
    CrashNotToBlameOneGame,
    PickUpVIPPassengerOneGame,
    AvoidAmbulanceOneGame,
    AvoidFireTruckOneGame,
    FastPassAreasOneGame,
    DontHornNearDontHornSignOneGame,

    /// <summary>
    /// LastItem equals the count of real members, 90, so it can serve as a loop bound. Keep it
    /// last, since members placed after it would fall outside that bound.
    /// </summary>
    LastItem
}
