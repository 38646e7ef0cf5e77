/*
 * Names three accessory kinds, numbered 0 to 2 in declaration order.
 */
using UnityEngine;

public enum ShowingAccessory
{
    Bumper,
    Spoiler,
    Tyre
}
