/*
 * Base for touch-driven tools: IsActive mirrors its value into the animator's "active" flag, and
 * subclasses handle screen touch events.
 */
using UnityEngine;

public abstract class Tool : MonoBehaviour
{
    public Animator                     myAnimator;

    private bool                        isActive;

    public bool IsActive
    {
        get { return isActive; }
        set
        {
            isActive = value;
            myAnimator.SetBool("active", isActive);
        }
    }

    public abstract void ScreenTouched(ref TouchAgent.FingerTracker f, TouchAgent.TouchEvent e);
}
