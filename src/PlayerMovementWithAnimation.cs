using UnityEngine;

public class PlayerMovementWithAnimation : MonoBehaviour {

    public float LineChangeSpeed = 10f;
    
    private Vector3[] lanePosition;
    private int numberOfLanes = 3;
    private int correctLane = 2;

    public float minSwipeDist;
    public float maxSwipeTime;

    private bool couldBeSwipe;
    private Vector2 startPos;
    private float swipeStartTime;

	// Use this for initialization
	void Start ()
    {
        lanePosition = new Vector3[numberOfLanes];
        // Lower lanes sit closer to the camera, with smaller z. Index 0 is the top lane at y 1.1.
        lanePosition[2] = new Vector3(transform.position.x, -2.3f, -3);
        lanePosition[1] = new Vector3(transform.position.x, -0.6f, -2);
        lanePosition[0] = new Vector3(transform.position.x, 1.1f, -1);
	}
	
	// Update is called once per frame
	void Update ()
    {

        CheckSwipe();
        MoveToCorrectLane();

	}

    void CheckSwipe()
    {
        //// On Mouse Click Set up For Swipe and Set start Position
        if (Input.GetMouseButtonDown(0))
        {
            couldBeSwipe = true;
            startPos = Input.mousePosition;
            swipeStartTime = Time.time;
        }

        //While Mouse Button is being Held
        if (Input.GetMouseButton(0))
        {
            float swipeTime = Time.time - swipeStartTime;
            float swipedDist = Mathf.Abs(Input.mousePosition.y - startPos.y);

            // Only vertical distance counts. couldBeSwipe is cleared after the first lane change,
            // so one press moves one lane at most.
            if (couldBeSwipe && swipeTime < maxSwipeTime && swipedDist > minSwipeDist)
            {
                // It's a swipe
                couldBeSwipe = false;

                if (Mathf.Sign(Input.mousePosition.y - startPos.y) == 1)
                {
                    ChangeLaneUp();
                }
                else
                {
                    ChangeLaneDown();
                }

            }
        }

        //On Mouse Release make couldBeSwipe False
        if (Input.GetMouseButtonUp(0))
        {
            couldBeSwipe = false;
        }
    }

    void MoveToCorrectLane()
    {
        if (transform.position != lanePosition[correctLane-1])
        {
            // Lerp by a fraction of the remaining distance gives an ease-out approach that slows
            // as the player nears the lane.
            transform.position = Vector3.Lerp(transform.position, lanePosition[correctLane-1], Time.deltaTime * LineChangeSpeed);
        }
       
        
    }

    void ChangeLaneUp()
    {
        if (correctLane != 1)
        {
            correctLane -= 1;
            // Moving up shrinks the player by 0.1 per lane, and moving down grows it back.
            transform.localScale -= new Vector3(0.1f, 0.1f, 0);
        }
    }

    void ChangeLaneDown()
    {
        if (correctLane != numberOfLanes)
        {
            correctLane += 1;
            transform.localScale += new Vector3(0.1f, 0.1f, 0);
        }
    }

    public void ResetPosition()
    {
        // Undoes the lane's scale change, 0.1 per lane away from the middle.
        transform.localScale += new Vector3(0.1f, 0.1f, 0) * (2 - correctLane);
        correctLane = 2;
        // Returns to the middle lane at once.
        transform.position = lanePosition[1];
    }
}
