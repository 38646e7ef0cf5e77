/*
 * Scrolls a background piece leftward at the speed set on the parent BackgroundManager. Once its
 * local x reaches the left bound, it wraps back to the right start x and keeps any overshoot, so
 * pieces that follow one another stay evenly spaced.
 */
using UnityEngine;

public class BackgroundMovement : MonoBehaviour {

    private float speed;
	private Vector3 startLocation;
    private float endLocationX = -16.6f;
    private float startLocationX = 25.19f;
	
	// Use this for initialization
	void Start ()
    {
        GetBackgroundSpeed();
        startLocation = new Vector3(startLocationX, transform.localPosition.y, transform.localPosition.z);
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Speed is read again every frame, so a change to the parent's movingSpeed takes effect at
        // once.
        GetBackgroundSpeed();
        MoveGround();
        if (HasReachedBound())
        {
            ReturnToStartingLocation();
        }
	}

    private void MoveGround()
    {
        transform.position += transform.right * -1 * Time.deltaTime * speed;
    }

    private bool HasReachedBound()
    {
        if(transform.localPosition.x <= endLocationX)
        {
            return true;
        }
        return false;
    }

    private void ReturnToStartingLocation()
    {
        // The overshoot past the bound carries over: a local x of -16.8 is 0.2 past -16.6, so the
        // piece lands at 25.19 - 0.2 = 24.99.
        Vector3 distanceToMoveFromStart = new Vector3(Mathf.Abs(transform.localPosition.x - endLocationX), 0, 0);
        transform.localPosition = startLocation - distanceToMoveFromStart;
    }

    public void GetBackgroundSpeed()
    {
        speed = GetComponentInParent<BackgroundManager>().movingSpeed;
    }

    private void GoToNewLocation()
    {
        
    }
}
