using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The taxi's forward motion along x. The turn-on button is held for turnOnTime to start the car;
/// it then speeds up to normalSpeed, goes up to topSpeed while the accelerate button is held and
/// slows along brakeCurve to a stop while the brake button is held.
/// </summary>
public class PlayerMoveForward : MonoBehaviour
{
	public float speed;
	public float normalSpeed;
	public float topSpeed;
	/// <summary>
	/// Speed gained or lost per second on the way to normalSpeed or topSpeed.
	/// </summary>
	public float acceleration;
	/// <summary>
	/// Goes from 0 to 1 over stoppingTime while braking; the speed drops by that share of the
	/// speed the brake was pressed at.
	/// </summary>
	public AnimationCurve brakeCurve;
	public float stoppingTime;
	public float turnOnTime;
	public float wheelRotationRatio;
	public float scarePassengerSpeed;

	public bool carOff;
	public bool turningOn;

	[Header("HUD Buttons")]
	public Button turnOnButton;
	public Button accelerateButton;
	public Button brakeButton;
	public Button hornButton;

	public Transform tyresRTransform;
	public Transform tyresLTransform;

	bool accelerating;
	bool braking;
	float speedStartedBraking;
	float brakeAmount;
	float startX;
	Animator myAnimator;

	public bool Accelerating
	{
		get
		{
			return accelerating;
		}
	}

	/// <summary>
	/// Speed above normalSpeed gained by accelerating.
	/// </summary>
	public float AdditionalSpeed
	{
		get
		{
			return Mathf.Max(0, speed - normalSpeed);
		}
	}

	void Start()
	{
		startX = transform.position.x;
		myAnimator = GetComponent<Animator>();
	}

	void Update()
	{
		if (carOff || !GameManager.instance.isAlive)
		{
			return;
		}

		SetSpeed();

		float distance = speed * Time.deltaTime;
		if (distance > 0)
		{
			transform.position += Vector3.right * distance;

			tyresRTransform.Rotate(0, 0, -1 * distance * wheelRotationRatio);
			tyresLTransform.Rotate(0, 0, -1 * distance * wheelRotationRatio);

			QuestManager.Instance.DistanceCovered(distance, GameManager.instance.onBoardPassengers.NumberOfPassengers);
			if (braking)
			{
				QuestManager.Instance.Brake(distance);
			}
			if (accelerating)
			{
				QuestManager.Instance.Gas(distance);
			}
		}
	}

	void SetSpeed()
	{
		if (braking)
		{
			brakeAmount = Mathf.Min(1, brakeAmount + Time.deltaTime / stoppingTime);
			speed = speedStartedBraking - brakeCurve.Evaluate(brakeAmount) * speedStartedBraking;
		}
		else if (accelerating)
		{
			speed = Mathf.Min(topSpeed, speed + acceleration * Time.deltaTime);
		}
		else if (speed < normalSpeed)
		{
			speed = Mathf.Min(normalSpeed, speed + acceleration * Time.deltaTime);
		}
		else
		{
			speed = Mathf.Max(normalSpeed, speed - acceleration * Time.deltaTime);
		}
	}

	/// <summary>
	/// The car waits, switched off, for the turn-on button to be held.
	/// </summary>
	public void ShowTurnOnButton()
	{
		carOff = true;
		turningOn = false;
		speed = 0;
		turnOnButton.gameObject.SetActive(true);
		accelerateButton.gameObject.SetActive(false);
		brakeButton.gameObject.SetActive(false);
		GameManager.instance.hudManager.ShowHoldStartTut();
	}

	public void TurnOnButtonDown()
	{
		if (carOff && !turningOn)
		{
			turningOn = true;
			StartCoroutine("TurningOn");
		}
	}

	/// <summary>
	/// Letting go before turnOnTime leaves the car off.
	/// </summary>
	public void TurnOnButtonUp()
	{
		if (turningOn)
		{
			turningOn = false;
			StopCoroutine("TurningOn");
		}
	}

	IEnumerator TurningOn()
	{
		yield return new WaitForSeconds(turnOnTime);
		StartCar();
	}

	/// <summary>
	/// Switches the car on; it speeds up from its current speed to normalSpeed.
	/// </summary>
	public void StartCar()
	{
		carOff = false;
		turningOn = false;
		accelerating = false;
		braking = false;
		turnOnButton.gameObject.SetActive(false);
		accelerateButton.gameObject.SetActive(true);
		brakeButton.gameObject.SetActive(true);
		hornButton.gameObject.SetActive(true);
		GameManager.instance.hudManager.pauseButton.gameObject.SetActive(true);
		myAnimator.SetTrigger("TurnOn");

		QuestManager.Instance.GameStarted();
	}

	public void AccelerateButtonDown()
	{
		if (!carOff)
		{
			accelerating = true;
		}
	}

	public void AccelerateButtonUp()
	{
		accelerating = false;
	}

	public void BrakeButtonDown()
	{
		if (!carOff)
		{
			braking = true;
			speedStartedBraking = speed;
			brakeAmount = 0;
		}
	}

	public void BrakeButtonUp()
	{
		braking = false;
	}

	/// <summary>
	/// Lets go of the accelerator at once.
	/// </summary>
	public void DecreaseToNormalSpeed()
	{
		accelerating = false;
		if (speed > normalSpeed)
		{
			speed = normalSpeed;
		}
	}

	/// <summary>
	/// Lets go of the brake at once.
	/// </summary>
	public void IncreaseToNormalSpeed()
	{
		braking = false;
		if (speed < normalSpeed)
		{
			speed = normalSpeed;
		}
	}

	/// <summary>
	/// The car stops dead and stalls.
	/// </summary>
	public void Crash()
	{
		StopCar();
		myAnimator.SetTrigger("Crash");
	}

	public void StopCar()
	{
		StopCoroutine("TurningOn");
		carOff = true;
		turningOn = false;
		accelerating = false;
		braking = false;
		speed = 0;
	}

	/// <summary>
	/// The engine is switched off when the police stop the car.
	/// </summary>
	public void SwitchOffAnimation()
	{
		carOff = true;
		myAnimator.SetTrigger("SwitchOff");
	}

	/// <summary>
	/// Pits and speed bumps jolt the car.
	/// </summary>
	public void Passed(ObstacleType type)
	{
		if (type == ObstacleType.Pit || type == ObstacleType.SpeedBump)
		{
			myAnimator.SetTrigger("Bump");
		}
	}

	public void ResetCarPosition()
	{
		StopCar();
		Vector3 position = transform.position;
		position.x = startX;
		transform.position = position;
	}
}
