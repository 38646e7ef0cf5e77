/*
 * Pedestrians that walk rightward across the scene and can be startled. FreakOut runs at most once
 * per activation, plays the scare sounds and animation, and stops the walk 0.1 s later. Subclasses
 * can hook in through AfterFreakOut. People that are not jumpers keep themselves in
 * PeopleManager's active list while active.
 */
using UnityEngine;

public class People : EnvironmentObject {

    public string passengerName;
    public Animator myAnimator;
	public float speed;
    public float[] scales;
    public PeopleType type;
    bool playedSound;
    
    public float yAxisOffset;

    public PeopleBehaviorState state;
    protected bool alreadyFreakOut;
    protected float freakOutTime;
    public int isJumper;


    protected void Start()
    {
        state = PeopleBehaviorState.Walking;
    }

    public void FreakOut(bool dontDoAfterFreakOutThing = false)
    {
        if (alreadyFreakOut)
        {
            return;
        }
        alreadyFreakOut = true;
        freakOutTime = Time.time;
        state = PeopleBehaviorState.FreakingOut;
        SoundManager.instance.PlayPassengerSound(passengerName + "Scaring");
        SoundManager.instance.PlayDriverSound("ScarePassenger");
        myAnimator.SetTrigger("Scare");
        if (!dontDoAfterFreakOutThing)
        {
            AfterFreakOut();
        }
    }

    protected virtual void AfterFreakOut()
    {
       
    }

	public override void SetPosition(Vector3 position)
	{
		// Puts the left edge on x. Jumpers (isJumper 1) sit 1.15 lower and 1 nearer, at 0.9 scale.
		position.x -= leftX;
        position.y += yAxisOffset;
        position.z += 0.1f;

        if (isJumper == 1)
        {
            position.y -= 1.15f;
            position.z -= 1.0f;
            myTransform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
        }

		myTransform.position = position;
	}

	public override void Interact()
	{
        if (GameManager.instance.gameMode != GameMode.Football && GameManager.instance.gameMode != GameMode.Police)
        {
            FreakOut();
        }
	}

	protected new void Update()
	{
        base.Update();

        if (!playedSound)
        {
            // Plays the character's voice once, when the camera's right edge first passes its x.
            if (type == PeopleType.HajiFirooz)
            {
                if (GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax > myTransform.position.x)
                {
                    playedSound = true;
                    SoundManager.instance.PlayPassengerSound(passengerName);
                }
            }
        }
        Walk();
	}

    protected void Walk()
    {
        switch (state)
        {
            case PeopleBehaviorState.Walking:
                // Subtracting Vector3.left moves the person toward positive x at speed units per
                // second.
                myTransform.position -= Vector3.left * Time.deltaTime * speed;
                break;
            case PeopleBehaviorState.FreakingOut:
                // Keeps walking for 0.1 s after the scare, then stands still.
                if (Time.time - freakOutTime <= 0.1f)
                {
                    myTransform.position -= Vector3.left * Time.deltaTime * speed;
                }
                break;
            default:
                break;
        }
    }

    public override void Activating()
	{
        alreadyFreakOut= false;
        playedSound = false;
		state = PeopleBehaviorState.Walking;
        if (isJumper == 0)
        {
            GameManager.instance.peopleManager.AddPeople(this);
        }
	}

	public override void Deactivating()
	{
        if (isJumper == 0)
        {
            GameManager.instance.peopleManager.RemovePeople(this);
        }
        else if (isJumper == Jump.GoingDown)
        {
            Destroy(this.gameObject);
        }
	}

    /// <summary>
    /// Scares the person without running AfterFreakOut and drops them from the active list at once.
    /// The later removal in Deactivating then finds nothing to remove.
    /// </summary>
    public void StealedFrom()
    {
        FreakOut(true);
        if (isJumper == 0)
        {
            GameManager.instance.peopleManager.RemovePeople(this);
        }
    }
}

public enum PeopleBehaviorState
{
    Walking,
    UpDown,
    FreakingOut
}

public enum PeopleType
{
    Begger,
    Policeman,
    HajiFirooz,
    Paperboy,
    Oldman
}
