/*
 * Three vehicle states; OutOfTheScreen is 0, the enum's default value.
 */
using UnityEngine;

public enum VehicleState
{
    OutOfTheScreen,
    InTheScreen,
    Stopped
}
