/*
 * Shows a colored arrow while the player is near a drop-off point. EnteredDropOff stores the point
 * and turns checking on, and each frame CheckColour picks the red, yellow or green sprite by the
 * distance from the point's x. It uses separate left and right limits for before and after the
 * point. Past the red limit the arrow blanks and checking stops until the next EnteredDropOff, and
 * ExitedDropOff hides the arrow.
 */
using UnityEngine;
using UnityEngine.UI;

public class PassengerArrow : MonoBehaviour
{
    /// <summary>
    /// Gates the per-frame check; it also turns false once the player leaves the red band.
    /// </summary>
    private bool visible;
    public bool Visible { get { return visible; } }
    public SpriteRenderer arrow;

    /// <summary>
    /// Index 0 is shown in the red band, 1 in yellow and 2 in green.
    /// </summary>
    public Sprite[] arrowSprites;
    public Sprite emptySprite;

    private DropOffPoint dropOff;
    private float dropOffX;
    private float playerPos;
    private float playerRight;

    void Start()
    {
        visible = false;
    }

    void Update()
    {
        if (visible)
            CheckColour();
    }

    void CheckColour()
    {

        float pos = GameManager.instance.playerMoveForward.transform.position.x;
        // A player left of the point uses the left limits.
        if (pos - dropOffX < 0f)
        {
            // Green is tested first, so the limits should grow from green to yellow to red; Abs
            // makes their sign irrelevant. With the point at 50, the player at 45, leftGreen 3 and
            // leftYellow 8, the gap of 5 falls in yellow.
            if (Mathf.Abs(pos - dropOffX) < Mathf.Abs(dropOff.leftGreen))
            {
                if (!visible)
                    visible = true;
                if (arrow.sprite != arrowSprites[2])
                    arrow.sprite = arrowSprites[2];
            }
            else if (Mathf.Abs(pos - dropOffX) < Mathf.Abs(dropOff.leftYellow))
            {
                if (!visible)
                    visible = true;
                if (arrow.sprite != arrowSprites[1])
                    arrow.sprite = arrowSprites[1];
            }
            else if (Mathf.Abs(pos - dropOffX) < Mathf.Abs(dropOff.leftRed))
            {
                if (!visible)
                    visible = true;
                if (arrow.sprite != arrowSprites[0])
                    arrow.sprite = arrowSprites[0];
            }
            else
            {
                // Setting visible false stops Update, so the arrow stays blank even if the player
                // comes back into range.
                if (visible)
                    visible = false;
                if (arrow.sprite != emptySprite)
                    arrow.sprite = emptySprite;

            }
        }
        else
        {
            // A player at or past the point uses the right limits.
            if (Mathf.Abs(pos - dropOffX) < Mathf.Abs(dropOff.rightGreen))
            {
                if (!visible)
                    visible = true;
                if (arrow.sprite != arrowSprites[2])
                    arrow.sprite = arrowSprites[2];
            }
            else if (Mathf.Abs(pos - dropOffX) < Mathf.Abs(dropOff.rightYellow))
            {
                if (!visible)
                    visible = true;
                if (arrow.sprite != arrowSprites[1])
                    arrow.sprite = arrowSprites[1];
            }
            else if (Mathf.Abs(pos - dropOffX) < Mathf.Abs(dropOff.rightRed))
            {
                if (!visible)
                    visible = true;
                if (arrow.sprite != arrowSprites[0])
                    arrow.sprite = arrowSprites[0];
            }
            else
            {
                if (visible)
                    visible = false;
                if (arrow.sprite != emptySprite)
                    arrow.sprite = emptySprite;
            }
        }

    }

    public void EnteredDropOff(DropOffPoint tempDropOff)
    {
        dropOff = tempDropOff;
        // The x is read once here; CheckColour never reads the transform again.
        dropOffX = dropOff.myTransform.position.x;
        visible = true;
        arrow.gameObject.SetActive(true);
    }
    public void ExitedDropOff()
    {
        DisableArrow();
    }
    public void DisableArrow()
    {
        visible = false;
        arrow.gameObject.SetActive(false);
    }
}
