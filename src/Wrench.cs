/*
 * Drives a draggable wrench in the flat-tyre scene through a small state machine. Tapping the
 * wrench on the ground slides it to the finger, dragging snaps it onto a nearby screw, and
 * releasing over a tight screw switches to rotation, where circular finger motion turns the screw.
 * Slides run in Update as timed linear moves that end in the state queued by _GoTo. Which screws
 * count depends on the scene controller's state: in the Screws state these are present, unfixed
 * spare-tyre screws, otherwise car screws that are not yet loose. OnRelease fires when a release
 * sends the wrench back to the ground state.
 */
using UnityEngine;

public class Wrench : Tool
{
    public event released OnRelease;

    /// <summary>
    /// Starts on the ground so the first tap on its area can pick it up.
    /// </summary>
    private WrenchState state = WrenchState.OnTheGround;
    public WrenchState State
    {
        get { return state; }
        set { state = value; }
    }

    public Transform myTransform;
    public Collider2D areaCollider;

    /// <summary>
    /// Largest 2D distance between the wrench and a screw centre that still snaps; depth is
    /// ignored.
    /// </summary>
    public float snapArea;

    /// <summary>
    /// true: just rotate right, false: just rotate left:
    /// </summary>
    public bool JustClockwise;

    /// <summary>
    /// Seconds one _GoTo slide takes; Update divides the elapsed time by it.
    /// </summary>
    public float commingDuration;

    /// <summary>
    /// Maps the snapped screw's Stiffness to the factor that scales each rotation step.
    /// </summary>
    public AnimationCurve screwStiffnessCurve;

    /// <summary>
    /// Finger angle from the previous rotation event, used to work out the change per event.
    /// </summary>
    private float lastAngle;
    private Screw snappedScrew;

    private bool dragging;
    private Vector3 startPosition;
    private Vector3 targetPosition;
    private float time;
    /// <summary>
    /// State entered when the current slide finishes.
    /// </summary>
    private WrenchState afterMovingState;

    void OnEnable()
    {
        // Registers the area collider so touches on the wrench itself reach _Touched; OnDisable
        // removes it so a disabled wrench gets none.
        FlatTyreSceneController.Instance.touchAgent.RegisterColliderHandler(areaCollider, _Touched);
    }

    void OnDisable()
    {
        FlatTyreSceneController.Instance.touchAgent.UnregisterCollider(areaCollider);
    }

    void _Touched(ref TouchAgent.FingerTracker f, TouchAgent.ColliderTouchEvent e)
    {
        // Only a wrench lying on the ground can be picked up. It slides to the finger first;
        // dragging is set now, but Moved events only move it once the slide ends in Dragging.
        if (e == TouchAgent.ColliderTouchEvent.Touched && state == WrenchState.OnTheGround)
        {
            _GoTo(new Vector3(f.CamSpacePos.x, f.CamSpacePos.y, myTransform.position.z), WrenchState.Dragging);
            dragging = true;
        }
    }

    #region Tool
    public override void ScreenTouched(ref TouchAgent.FingerTracker f, TouchAgent.TouchEvent e)
    {
        // Inactive, OnTheGround and Moving ignore screen touches, because pickup and slides go
        // through _Touched and Update instead.
        switch (state)
        {
            case WrenchState.Inactive:
                break;

            case WrenchState.OnTheGround:
                break;

            case WrenchState.Moving:
                break;

            case WrenchState.Dragging:
                {
                    if (e == TouchAgent.TouchEvent.Detouched)
                    {
                        dragging = false;

                        // Releasing away from any screw, or over one that is already loose, sends
                        // the wrench back to its ground spot.
                        if (snappedScrew == null || snappedScrew.IsLoose)
                        {
                            State = WrenchState.OnTheGround;
                            ComeIn();
                            if (OnRelease != null)
                                OnRelease();
                        }
                        else
                        {
                            // Releasing over a tight screw keeps the wrench there for turning;
                            // outside the Screws state it subscribes so that the screw coming
                            // loose hands the wrench back to Dragging.
                            State = WrenchState.Rotating;

                            if (FlatTyreSceneController.Instance.State != FlatTyreSceneState.Screws)
                                snappedScrew.OnCameLoose += snappedScrew_OnCameLoose;
                        }
                    }
                    else if (e == TouchAgent.TouchEvent.Moved && dragging)
                    {
                        // Follows the finger in the plane while keeping its own depth.
                        myTransform.position = new Vector3(f.CamSpacePos.x, f.CamSpacePos.y, myTransform.position.z);


                        bool screwFound = false;

                        if (FlatTyreSceneController.Instance.State == FlatTyreSceneState.Screws)
                        {
                            // The first eligible screw in array order within snapArea wins, not
                            // the closest one, and the wrench jumps onto that screw's centre.
                            for (int i = 0; i < FlatTyreSceneController.Instance.car.spareTyre.screws.Length; i++)
                            {
                                if (FlatTyreSceneController.Instance.car.spareTyre.HasScrew(i) && !FlatTyreSceneController.Instance.car.spareTyre.screws[i].IsFixed)
                                {
                                    var p = FlatTyreSceneController.Instance.car.spareTyre.screws[i].myTransform.position;

                                    var diffVector = myTransform.position - p;
                                    diffVector.z = 0;

                                    var diff = diffVector.magnitude;

                                    if (diff < snapArea)
                                    {
                                        snappedScrew = FlatTyreSceneController.Instance.car.spareTyre.screws[i];
                                        myTransform.position = new Vector3(p.x, p.y, myTransform.position.z);
                                        screwFound = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < FlatTyreSceneController.Instance.car.screws.Length; i++)
                            {
                                if (!FlatTyreSceneController.Instance.car.screws[i].IsLoose)
                                {
                                    var p = FlatTyreSceneController.Instance.car.screws[i].myTransform.position;

                                    var diffVector = myTransform.position - p;
                                    diffVector.z = 0;

                                    var diff = diffVector.magnitude;

                                    if (diff < snapArea)
                                    {
                                        snappedScrew = FlatTyreSceneController.Instance.car.screws[i];
                                        myTransform.position = new Vector3(p.x, p.y, myTransform.position.z);
                                        screwFound = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // Clearing the snap when no screw is in range makes a later release drop
                        // the wrench instead of starting rotation.
                        if (!screwFound)
                            snappedScrew = null;
                    }

                    break;
                }

            case WrenchState.Rotating:
                {
                    if (e == TouchAgent.TouchEvent.Detouched)
                    {
                        // A release ends the turn only once the screw reports IsFixed; otherwise
                        // the wrench stays snapped in Rotating and waits for the next touch.
                        if (state != WrenchState.Moving && snappedScrew.IsFixed)
                        {
                            State = WrenchState.OnTheGround;

                            if (OnRelease != null)
                                OnRelease();
                        }
                    }
                    else
                    {
                        // Angle of the finger around the wrench centre, passed through
                        // GetDegreeStraight before it is compared with the last angle.
                        var curAngle = MathHelper.GetDegrees(f.CamSpacePos, myTransform.position);
                        curAngle = MathHelper.GetDegreeStraight(curAngle);

                        // A new touch only takes the finger's angle, so no turn left from an earlier
                        // touch jumps in; the change is the shorter way round, so crossing 0 degrees
                        // is a small step.
                        var diff = e == TouchAgent.TouchEvent.Touched ? 0 : MathHelper.GetNearestDegreeDiffrence(curAngle, lastAngle);
                        lastAngle = curAngle;

                        var screwStiff = snappedScrew.Stiffness;
                        // For example, a curve value of 0.5 at the current stiffness turns a 10
                        // degree finger step into 5 degrees.
                        var k = GetRotationK(screwStiff);
                        diff *= k;

                        // Only steps in the allowed direction are applied, positive ones when
                        // JustClockwise is set and negative ones otherwise, so turning the other
                        // way does nothing.
                        if (diff > 0 && JustClockwise)
                        {
                            _Rotate(diff);
                        }
                        else if (diff < 0 && !JustClockwise)
                        {
                            _Rotate(diff);
                        }
                    }
                    break;
                }
        }
    }
    #endregion

    float GetRotationK(float p)
    {
        return screwStiffnessCurve.Evaluate(p);
    }

    #region Moving
    void _GoTo(Vector3 target, WrenchState afterMovingState)
    {
        // Starts a slide from the current position to the target at the current depth; state stays
        // Moving until Update reaches the end and applies afterMovingState.
        time = 0;

        targetPosition = new Vector3(
            target.x,
            target.y,
            myTransform.position.z);

        startPosition = myTransform.position;

        this.afterMovingState = afterMovingState;
        State = WrenchState.Moving;
    }

    public void GoOut()
    {
        // Slides off to a fixed spot and ends Inactive, where all touches are ignored.
        _GoTo(new Vector3(-3f, -0.3f), WrenchState.Inactive);
    }

    public void ComeIn()
    {
        // The rotation left from turning screws is cleared before the slide back to the ground
        // spot.
        myTransform.localRotation = Quaternion.identity;
        _GoTo(new Vector3(-1f, -0.3f), WrenchState.OnTheGround);
    }

    void snappedScrew_OnStiff(Screw screw)
    {
        snappedScrew.OnStiff -= snappedScrew_OnStiff;

        if (state != WrenchState.Moving)
        {
            dragging = true;
            State = WrenchState.Dragging;
        }
    }
     
    void snappedScrew_OnCameLoose(Screw screw) 
    {
        // Unsubscribes first so this runs only once per snap, then hides the loosened screw.
        // Unless a slide is running, it returns to Dragging so the wrench can be moved to the next
        // screw.
        snappedScrew.OnCameLoose -= snappedScrew_OnCameLoose;
        screw.Hide();

        if (state != WrenchState.Moving)
        {
            dragging = true;
            State = WrenchState.Dragging;
        }
    }

    void _Rotate(float diff)
    {
        // Turns the screw and the wrench by the same angle so they stay lined up.
        snappedScrew.Rotate(diff);
        myTransform.Rotate(Vector3.forward, diff);
    }
    #endregion

    void Update()
    {
        if (State == WrenchState.Moving)
        {
            time += Time.deltaTime;

            // Fraction of the slide done; for example, with commingDuration 0.5 and 0.25 s
            // elapsed, tp is 0.5 and the wrench sits halfway. At 1 or more it lands on the target
            // and switches state.
            var tp = time / commingDuration;

            if (tp < 1)
            {
                myTransform.position = Vector3.Lerp(startPosition, targetPosition, tp);
            }
            else
            {
                myTransform.position = targetPosition;
                State = afterMovingState;
            }
        }
    }

    public delegate void released();
}
