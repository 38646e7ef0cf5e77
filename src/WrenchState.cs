/*
 * Five wrench states; Inactive is 0, the enum's default value.
 */
using UnityEngine;

public enum WrenchState
{
    Inactive,
    OnTheGround,
    Moving,
    Dragging,
    Rotating
}
