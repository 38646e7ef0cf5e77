/*
 * A thief that spawns behind an old man, runs rightward, snatches from him on reaching his x, and
 * steers around obstacles ahead. While alive, Update moves it at a capped speed and scans 30 units
 * ahead in its lane. When that lane is blocked, it picks a clear lane and slides into it over
 * time. Fall switches it to a curve-driven slide and scores the catch. It deactivates once it is
 * far enough ahead of the camera or behind the camera's left edge.
 */
using UnityEngine;

public class Thief : MonoBehaviour
{
	public GameObject myGameObject;
	public Transform myTransform;
	public AnimationCurve fallingCurve;
	public float fallingDuration;
    public float fleeDistance;
	private People people;
	private float chaseSpeed;
    private float topSpeed;
	/// <summary>
	/// Not read anywhere.
	/// </summary>
	float[] scales = new float[]
		{
			0.58f, 0.62f, 0.7f, 0.8f
		};
	private float fallingMoveTime;
	private float changeLineTime;
    public float changeLineSpeed;
	private int lane;
    private int targetLane;
	private bool isRunning;
	private bool stealedYet;
	private bool changingLine;
	private bool isAlive;
	public bool IsAlive
	{
		get
		{
			return isAlive;
		}
	}

	public People StealingPerson
	{
		get
		{
			return people;
		}
	}

	public bool IsActive
	{
		get
		{
			return myGameObject.activeSelf;
		}
	}

	public int Lane
	{
		get
		{
			return lane;
		}
		private set
		{
			lane = value;
		}
	}

    void Start()
    {
        // Chase speed sits three quarters of the way from normal to top speed, and the cap is
        // three quarters of top speed. With normal 10 and top 20, chase is 17.5 and the cap is 15,
        // so the cap wins.
        chaseSpeed = GameManager.instance.playerMoveForward.normalSpeed + ((GameManager.instance.playerMoveForward.topSpeed - GameManager.instance.playerMoveForward.normalSpeed) * 0.75f);
        topSpeed = GameManager.instance.playerMoveForward.topSpeed * 0.75f;
    }

	public void Activate(People people)
	{
		this.people = people;
		// Starts three units behind the person, in the same lane and at that lane's depth.
		myTransform.position = people.myTransform.position + new Vector3(-3, 0);
		Lane = people.Lane;
		SetPositionAndScale(Lane);

		isAlive = true;
		isRunning = stealedYet = changingLine = false;
		myGameObject.SetActive(true);
	}

    void SetPositionAndScale(int Lane)
    {
        float z = GameManager.instance.lines[Lane].z;

        Vector3 myPos = myTransform.position;
        myPos.z = z;
        myTransform.position = myPos;
    }

    /// <summary>
    /// Interpolates height and depth between two lanes by flow, from 0 to 1. The one-lane overload
    /// sets only depth, so the height from the last interpolation step is kept.
    /// </summary>
    void SetPositionAndScale(int currentLane, int nextLane, float flow)
    {
        float currentY = GameManager.instance.GetLanePosition(currentLane).y;
        float currentZ = GameManager.instance.lines[Lane].z;
        float nextY = GameManager.instance.GetLanePosition(nextLane).y;
        float nextZ = GameManager.instance.lines[nextLane].z;
        float z = Mathf.Lerp(currentZ, nextZ, flow);
        float y = Mathf.Lerp(currentY, nextY, flow);
        Vector3 myPos = myTransform.position;
        myPos.y = y;
        myPos.z = z;
        myTransform.position = myPos;
    }

	public void Deactivate()
	{
		myGameObject.SetActive(false);
	}

	void Update()
	{
		if (!isRunning)
		{
			isRunning = true;
		}
		if (isRunning)
		{
			if (isAlive)
			{
                // Deactivates once it is fleeDistance or more ahead of the camera's right edge.
                if (myTransform.position.x - GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax >= fleeDistance)
                {
                    Deactivate();
                }
                float totalspeed = chaseSpeed  + GameManager.instance.playerMoveForward.AdditionalSpeed;
                if (totalspeed > topSpeed)
                {
                    totalspeed = topSpeed;
                }
                myTransform.position += Vector3.right * Time.deltaTime *totalspeed;
				if (!stealedYet)
				{
                    // The theft happens once, on the first frame in which the thief's x reaches
                    // the person's.
                    if (myTransform.position.x >= people.myTransform.position.x)
                    {
                        people.StealedFrom();
                        stealedYet = true;
                    }
				}
				if (!changingLine)
				{
					// find if she gets stoped
					if (CheckForCrash(this.Lane, myTransform.position.x, myTransform.position.x + 30.0f))
					{
						int nextLane = -1;
                        for (int i = 0; i < GameManager.instance.lines.Length; i++)
                        {
                            if (i != Lane)
                            {
                                Obstacle crash = CheckForCrash(i, myTransform.position.x, myTransform.position.x + 30.0f);
                                if (crash == null)
                                {
                                    if (nextLane == -1)
                                    {
                                        nextLane = i;
                                    }
                                    else
                                    {
                                        // Scores lanes against the player's lane. With the player
                                        // in lane 1 and lanes 1, 2 and 3 clear, lane 1 is taken
                                        // first. Lane 2 replaces it because |2 - 1| exceeds |1 -
                                        // 1|. Lane 3 then ties, at 1 against 1, and wins on a coin
                                        // flip.
                                        int diffrence1 = Mathf.Abs(GameManager.instance.playerMoveLines.currentLane - nextLane);
                                        int diffrence2 = Mathf.Abs(i - nextLane);
                                        if (diffrence2 > diffrence1 || (diffrence2 == diffrence1 && Random.value > 0.5f))
                                        {
                                            nextLane = i;
                                        }
                                    }
					           }
					       }
				        }
                        if (nextLane != -1)
                        {
                            _ChangeLineTo(nextLane);
                        }
                        else
                        {
                            Debug.Log("all lanes are full");
                        }
					}
				}

                if (changingLine)
				{
                    // percent reaches 1 after 1 / changeLineSpeed seconds, which is 0.25 s at a
                    // speed of 4.
                    changeLineTime += Time.deltaTime * changeLineSpeed;
                    float percent = changeLineTime / 1f;
					
					if (percent >= 1)
					{
                        Lane = targetLane;
						SetPositionAndScale(Lane);
						changingLine = false;
					}
					else
					{
                        SetPositionAndScale(Lane, targetLane, percent);
					}
				}
            }
			else
			{
				fallingMoveTime += Time.deltaTime;
				float percent = fallingMoveTime / fallingDuration;
				if (percent < 1.0f)
				{
					percent = fallingCurve.Evaluate(percent);
                    // Uses deltaTime with curve-scaled chase speed; movement stops once
                    // percent reaches 1.
                    myTransform.position += new Vector3(Time.deltaTime * chaseSpeed * percent, 0);
				}
			}
            // Applies whether the thief is alive or fallen: it deactivates once it is six units
            // left of the camera's left edge.
            if (myTransform.position.x < GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMin - 6f)
            {
                Deactivate();
            }
		}
	}

	void _ChangeLineTo(int nextLane)
	{
		changeLineTime = 0;
		targetLane = nextLane;
		changingLine = true;
	}

	/// <summary>
	/// Update reads isAlive, so the next frame takes the falling branch with its timer restarted.
	/// </summary>
	public void Fall()
	{
		fallingMoveTime = 0;
		isAlive = false;
        GameManager.instance.scoreManager.CatchThief();
    }

	/// <summary>
	/// Returns the first active obstacle in the lane that is neither breakable nor justForShow and
	/// lies wholly between fromX and toX. With fromX 5 and toX 35, an obstacle at x 20 with offsets
	/// -1 and 1 spans 19 to 21 and is returned.
	/// </summary>
	private Obstacle CheckForCrash(int lane, float fromX, float toX)
	{
        foreach (Obstacle o in GameManager.instance.obstacleManager.activeObstacles)
        {
            if (!o.breakable && !o.justForShow)
            {
                if (o.Lane == lane)
                {
                    if (o.myTransform.position.x + o.leftX > fromX)
                    {
                        if (o.myTransform.position.x + o.rightX < toX)
                        {
                            return o;
                        }
                    }
                }
            }
        }
		return null;
	}
}
