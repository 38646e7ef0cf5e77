/*
 * Seat picture for one rider, holding its avatar, occupied seats and jumper, with a debug-build
 * label counting metres to the next drop-off.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PassengerPicture : MonoBehaviour {
	public Image pic;
	public List<int> occupiedSeats;

	public Text metersLeftLabel;
	float metersLeft;
	float nextMeter;

	public People jumper;
	public GameObject quoteBox;

	// Use this for initialization
	void Start () {
		if(!Debug.isDebugBuild) {
			metersLeftLabel.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Debug.isDebugBuild) {
			if(GameManager.instance.isAlive) {
				// With nextMeter 350.7 and 300 metres covered this shows 60; the label blanks once
				// it reaches zero.
				metersLeft = Mathf.FloorToInt(nextMeter) - GameManager.instance.distanceCovered + 10f;
				if(metersLeft > 0) {
					metersLeftLabel.text = "" + metersLeft;
				} else if(metersLeftLabel.text != "") {
					metersLeftLabel.text = "";
				}
			}
		}
	}

	public void OccupySeat(int i) {
		occupiedSeats.Add(i);
	}

	public void SetNextMeter(float nextMeter) {
		this.nextMeter = nextMeter;
	}
}
