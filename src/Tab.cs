/*
 * Names six tabs, from MyCars at 0 to Horns at 5.
 */
using UnityEngine;

public enum Tab
{
    MyCars,
    Repairs,
    BuyCars,
    Drivers,
    Cassettes,
    Horns
}
