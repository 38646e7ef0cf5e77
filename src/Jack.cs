/*
 * Turns circular drags around a handle into a clamped 0–1 force that drives a scissor-jack pose
 * and lifts its top part. Start caches the handle pivot and the handle's angular span, and
 * ScreenTouched must see Touched before Moved or Detouched does anything. Each Moved step feeds
 * the Force setter, which poses the arms, moves the top part and reports the height change through
 * OnMoved. Releasing a started drag raises OnRelease.
 */
using UnityEngine;

public class Jack : Tool
{
    public delegate void moved(float amount);
    public delegate void released();

    public Transform[]                  bottomHands;
    public Transform[]                  topHands;

    public Transform                    topPart;
    public Transform                    topPoint;

    public Transform                    handle;

    public float                        angleWide;
    public float                        handleBottom;
    public float                        handleTop;

    public float                        handleCycleForce;

    public bool                         goesUp;

    private Vector3                     lastTopPartPosition;

    private float                       force;
    private float                       angle;

    private float                       fullDiffAngle;

    private float                       lastAngle;

    private Vector2                     handlePos;
    private bool                        isDragging;

    public event moved OnMoved;
    public event released OnRelease;

    /// <summary>
    /// Normalized jack extension in 0..1; setting it re-poses every arm, so it can be assigned
    /// repeatedly during a drag.
    /// </summary>
    public float Force
    {
        get { return force; }
        set
        {
            force = Mathf.Clamp01(value);
            // Example: angleWide 30 and force 0.5 give angle 25, so the bottom hands get 25 and
            // 155 degrees and the top hands 130 and 230.
            angle = Mathf.Lerp(10, 10 + angleWide, force);
            bottomHands[0].localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            bottomHands[1].localRotation = Quaternion.AngleAxis(180f - angle, Vector3.forward);

            topHands[0].localRotation = Quaternion.AngleAxis(180f - angle * 2f, Vector3.forward);
            topHands[1].localRotation = Quaternion.AngleAxis(180f + angle * 2f, Vector3.forward);

            topPart.position = new Vector3(topPart.position.x, topPoint.position.y + 0.04f, topPart.position.z);

            if(OnMoved != null)
            {
                // Reports the vertical change since the previous set, so listeners get a delta and
                // not an absolute height.
                OnMoved(topPart.position.y - lastTopPartPosition.y);
            }

            lastTopPartPosition = topPart.position;
        }
    }

	void Start () 
    {
        handlePos = handle.position;

        // Angle range of one full handle stroke, the denominator that scales rotation into force.
        fullDiffAngle = Mathf.Abs(handleTop - handleBottom);

        lastTopPartPosition = topPart.position;
	}

    public override void ScreenTouched(ref TouchAgent.FingerTracker f, TouchAgent.TouchEvent e)
    {
        switch(e)
        {
            case TouchAgent.TouchEvent.Touched:
                lastAngle = MathHelper.GetDegrees(f.CamSpacePos, handlePos);
                _SetHandleAngle(lastAngle);
                isDragging = true;
                break;

            case TouchAgent.TouchEvent.Moved:

                // Ignores moves from fingers whose press did not start a drag here.
                if (!isDragging) return;
                float currAngle = MathHelper.GetDegrees(f.CamSpacePos, handlePos);
                float diffAngle = MathHelper.GetNearestDegreeDiffrence(currAngle, lastAngle);
                lastAngle = currAngle;
                // Only rotation in the positive direction adds work, so moving the handle back
                // gives no force.
                if(diffAngle > 0)
                {
                    // Example: span 90, a 45-degree step and handleCycleForce 0.2 add 0.1 to
                    // Force, or subtract it when goesUp is false.
                    float amount = (diffAngle / fullDiffAngle) * handleCycleForce;
                    if(goesUp) Force += amount;
                    else Force -= amount;
                }
                _SetHandleAngle(currAngle);

                break;

            case TouchAgent.TouchEvent.Detouched:

                if (!isDragging) return;
                isDragging = false;
                if(OnRelease != null)
                {
                    OnRelease();
                }

                break;
        }
    }

    private void _SetHandleAngle(float angle)
    {
        // wrap around
        if(angle < 0) angle = handleTop; 

        // Angles are first mapped so negatives land on handleTop, then held inside the stroke
        // range.
        angle = Mathf.Clamp(angle, handleBottom, handleTop);

        handle.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }
}
