using UnityEngine;

public class RefreshRotation : MonoBehaviour {

	private bool shouldRotate = false;
	private bool rotating = false;

	public float rotationSpeed;

	void Start () {
	
	}

	void Update () {
		// Within one step of upright, a stopping arrow is set upright, as steps that do not divide
		// a full turn never land on it.
		if(!shouldRotate && Quaternion.Angle(transform.localRotation, Quaternion.identity) < Mathf.Abs(10 * rotationSpeed))
			transform.localRotation = Quaternion.identity;
		// rotating clears only once the arrow is stopped and exactly upright, so a spin always
		// finishes at upright.
		if(!shouldRotate)
			if(transform.localRotation == Quaternion.EulerAngles(0,0,0))
				rotating = false;

		if(rotating)
			transform.Rotate(new Vector3(0,0,1), -10 * rotationSpeed);
	}
	
	public void StartRotation(){
		shouldRotate = true;
		rotating = true;
	}
	
	public void StopRotation(){
		shouldRotate = false;
	}


}
