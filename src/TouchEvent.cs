using UnityEngine;

/// <summary>
/// Phases of one touch, from contact to release.
/// </summary>
public enum TouchEvent
{
    Touched,
    Moved,
    Detouched
}
