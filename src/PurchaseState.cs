/*
 * Lists five outcomes, three for purchases and two for restores.
 */
using UnityEngine;

public enum PurchaseState
{
    PurchaseSuccessful,
    PurchaseSuccessfulNoAlarm,
    PurchaseFailed,
    RestoreSuccessful,
    RestoreFailed
}
