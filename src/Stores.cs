/*
 * Lists four store values, numbered 0 to 3 in declaration order.
 */
using UnityEngine;

public enum Stores
{
    CafeBazaar,
    IranApps ,
    Steam,
    Myket
}
