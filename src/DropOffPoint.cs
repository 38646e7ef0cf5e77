/*
 * Holds the data a drop-off point carries (passenger, picture slot, condition, meter) and the edge
 * offsets DropOffGenerator uses for spacing; Start hides the help text.
 */
using UnityEngine;

public class DropOffPoint : MonoBehaviour 
{
	public GameObject picture;
	public int picPosition;
	public Transform myTransform;
	public int passengerNum;
	public PassengerCondition condition;
	public float metre;

	public float rightX;
	public float leftX;

	public GameObject helpText;

	[Header("Colour End Points")]
	public float leftRed;
	public float leftYellow;
	
	public float leftGreen;
	public float rightGreen;
	
	public float rightYellow;
	public float rightRed;


	// Use this for initialization
	void Start () 
	{
		if(helpText.activeSelf)
		{
			helpText.SetActive(false);
		}
	}
	
}
