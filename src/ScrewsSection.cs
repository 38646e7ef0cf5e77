/*
 * Lets the player drag a screw sample from a touch area onto the spare tyre's empty screw slots
 * and drop it in place. A press on the area collider, routed through the scene's touch agent while
 * this component is enabled, shows the sample and starts the drag. Screen moves make the sample
 * follow the finger and snap to the first empty slot within snapArea. Release hides the sample
 * and, if it is snapped, inserts that screw and raises OnTyrePlaced.
 */
using UnityEngine;

public class ScrewsSection : Tool
{
    public delegate void placed();

    public GameObject               myGameObject;
    public BoxCollider2D            area;

    public Transform                screwSampleTransform;
    public GameObject               screwSampleGameObject;

    public float                    snapArea;

    private bool                    dragging;
    private bool                    snapped;
    /// <summary>
    /// Slot the sample currently snaps to, or -1 when none.
    /// </summary>
    private int                     snappedScrewIndex = -1;

    public event placed OnTyrePlaced;

    void OnEnable()
    {
        // Registration is tied to enable/disable so the area only reacts while the section is
        // active.
        FlatTyreSceneController.Instance.touchAgent.RegisterColliderHandler(area, _Touched);
    }

    void OnDisable()
    {
        FlatTyreSceneController.Instance.touchAgent.UnregisterCollider(area);
    }

    void _Touched(ref TouchAgent.FingerTracker f, TouchAgent.ColliderTouchEvent e)
    {
        if (e == TouchAgent.ColliderTouchEvent.Touched)
        {
            // Keeps the sample's own z so only its screen position follows the finger.
            screwSampleTransform.position = new Vector3(f.CamSpacePos.x, f.CamSpacePos.y, screwSampleTransform.position.z);
            screwSampleGameObject.SetActive(true);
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
                    screwSampleTransform.position = new Vector3(f.CamSpacePos.x, f.CamSpacePos.y, screwSampleTransform.position.z);
                    bool found = false;
                    for(int i = 0,ei = FlatTyreSceneController.Instance.car.spareTyre.screws.Length; i < ei; i++)
                    {
                        // Slots whose screw is already shown are skipped, so a screw is never
                        // placed twice.
                        if (FlatTyreSceneController.Instance.car.spareTyre.HasScrew(i)) continue;
                        Vector3 screwTransformPosition = FlatTyreSceneController.Instance.car.spareTyre.screws[i].myTransform.position;

                        Vector3 diff = screwSampleTransform.position - screwTransformPosition;
                        // Distance is measured in the screen plane only.
                        diff.z = 0;
                        float diffMag = diff.magnitude;

                        // The first slot in array order that is close enough wins, even if a later
                        // one is nearer.
                        if (diffMag < snapArea)
                        {
                            snappedScrewIndex = i;
                            screwSampleTransform.position = new Vector3(screwTransformPosition.x, screwTransformPosition.y, screwSampleTransform.position.z);
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        snappedScrewIndex = -1;
                    }
                }

                break;

            case TouchAgent.TouchEvent.Detouched:

                dragging = false;
                screwSampleGameObject.SetActive(false);
                if(snappedScrewIndex != -1)
                {
                    FlatTyreSceneController.Instance.car.spareTyre.InsertScrew(snappedScrewIndex);
                    snappedScrewIndex = -1;
                    // Parents the sample under the car's tyre position so it moves with the car
                    // from then on.
                    screwSampleTransform.SetParent(FlatTyreSceneController.Instance.car.tyrePosition);
                    if (OnTyrePlaced != null) OnTyrePlaced();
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
