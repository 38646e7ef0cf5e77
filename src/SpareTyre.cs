/*
 * Holds the spare tyre's screws, starting them hidden and nearly loose, and raises OnDone once
 * every screw has reported becoming tight.
 */
using UnityEngine;

public class SpareTyre : MonoBehaviour
{
    public delegate void done();

    public Transform            myTransform;

    public Transform[]          screwPlaces;

    public Screw[]              screws;

    private int                 stiffedScrews;

    public event done OnDone;

    void Start()
    {
        for (int i = 0; i < screws.Length; i++)
        {
            screws[i].Hide();
            // Set without events, so starting near zero stiffness does not count as loose or
            // tight.
            screws[i].SetStiffness(0.02f);
            screws[i].OnStiff += SpareTyre_OnStiff;
        }
    }

    void SpareTyre_OnStiff(Screw screw)
    {
        stiffedScrews++;
        if (stiffedScrews >= screws.Length) if (OnDone != null) OnDone();
    }

    public bool HasScrew(int index)
    {
        // Renderer visibility doubles as the "screw inserted" flag.
        return screws[index].myRenderer.enabled;
    }

    public void InsertScrew(int index)
    {
        screws[index].Show();
    }
}
