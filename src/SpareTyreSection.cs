/*
 * Lets the player drag the spare tyre and drop it onto the car's wheel position. A press on the
 * area collider starts the drag, and screen moves make the tyre follow the finger, snapping onto
 * the target when it is within snapArea. A release while snapped parents the tyre to the car body,
 * matches the target's local position and scale, and raises OnTyrePlaced.
 */
using UnityEngine;

public class SpareTyreSection : Tool
{
    public delegate void placed();

    public GameObject               myGameObject;
    public Transform                tyreTransform;
    public BoxCollider2D            area;
    public SpareTyre                spareTyre;

    public float                    snapArea;

    private bool                    dragging;
    private bool                    snapped;

    public event placed OnTyrePlaced;

    void OnEnable()
    {
        // The area only starts drags while this section is enabled.
        FlatTyreSceneController.Instance.touchAgent.RegisterColliderHandler(area, _Touched);
    }

    void OnDisable()
    {
        FlatTyreSceneController.Instance.touchAgent.UnregisterCollider(area);
    }

    void _Touched(ref TouchAgent.FingerTracker f, TouchAgent.ColliderTouchEvent e)
    {
        if(e == TouchAgent.ColliderTouchEvent.Touched)
        {
            dragging = true;
        }
    }

    public override void ScreenTouched(ref TouchAgent.FingerTracker f, TouchAgent.TouchEvent e)
    {
        switch(e)
        {
            case TouchAgent.TouchEvent.Touched:

                break;

            case TouchAgent.TouchEvent.Moved:

                if (dragging)
                {
                    // Keeps the tyre's own z and follows the finger on x and y.
                    tyreTransform.position = new Vector3(f.CamSpacePos.x, f.CamSpacePos.y, tyreTransform.position.z);

                    Vector3 diff = tyreTransform.position - FlatTyreSceneController.Instance.car.tyrePosition.position;
                    diff.z = 0;
                    float diffMag = diff.magnitude;

                    // Snap state is worked out again on every move, so dragging back out of range
                    // un-snaps the tyre.
                    if (diffMag < snapArea)
                    {
                        snapped = true;
                        tyreTransform.position = new Vector3(FlatTyreSceneController.Instance.car.tyrePosition.position.x, FlatTyreSceneController.Instance.car.tyrePosition.position.y, tyreTransform.position.z);
                    }
                    else snapped = false;
                }

                break;

            case TouchAgent.TouchEvent.Detouched:

                if(snapped)
                {
                    // After reparenting, the tyre takes tyrePosition's local position and scale as
                    // its own values under the car body.
                    tyreTransform.SetParent(FlatTyreSceneController.Instance.car.bodyTransform);
                    tyreTransform.localPosition = FlatTyreSceneController.Instance.car.tyrePosition.localPosition;
                    tyreTransform.localScale = FlatTyreSceneController.Instance.car.tyrePosition.localScale;

                    if (OnTyrePlaced != null) OnTyrePlaced();
                }
                else
                {
                    // An unsnapped release ends the drag and leaves the tyre where it was dropped.
                    dragging = false;
                }

                break;
        }
    }

    public void Activate()
    {
        myGameObject.SetActive(true);
    }

    public void Deactivate()
    {
        myGameObject.SetActive(false);
    }
}
