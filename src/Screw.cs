/*
 * Tracks a screw's tightness as a stiffness value that rotation raises or lowers, and raises
 * one-time events when it first becomes loose or first becomes tight.
 */
using UnityEngine;

public class Screw : MonoBehaviour
{
    public delegate void cameLoose(Screw screw);

    public Transform            myTransform;
    public SpriteRenderer       myRenderer;

    public int                  roundsNeeded;

    private bool                isLoose;
    private bool                isFixed;

    private float               forceEveryCycle;
    private float               stiffness = 1f;


    public event cameLoose OnCameLoose;
    public event cameLoose OnStiff;

    public float Stiffness
    {
        get { return stiffness; }
        set
        {
            stiffness = value;
            // Each threshold fires its event at most once, because the flag stays set afterwards.
            if (!isLoose && stiffness <= 0)
            {
                isLoose = true;
                if (OnCameLoose != null) OnCameLoose(this);
            }

            if (!isFixed && stiffness >= 0.95f)
            {
                isFixed = true;
                if (OnStiff != null) OnStiff(this);
            }
        }
    }

    public bool IsLoose { get { return isLoose; } }
    public bool IsFixed { get { return isFixed; } }

    void Start()
    {
        // roundsNeeded must be positive; one full 360-degree turn changes stiffness by
        // 1/roundsNeeded.
        forceEveryCycle = 1f / roundsNeeded;
    }

    public void Rotate(float diff)
    {
        // Positive diff loosens and negative diff tightens; with roundsNeeded 4, diff -360 adds
        // 0.25.
        Stiffness += -(diff / 360f) * forceEveryCycle;
    }

    public void Hide()
    {
        myRenderer.enabled = false;
    }

    public void Show()
    {
        myRenderer.enabled = true;
    }

    /// <summary>
    /// Writes the value directly, skipping the threshold checks and events.
    /// </summary>
    public void SetStiffness(float s)
    {
        stiffness = s;
    }
}
