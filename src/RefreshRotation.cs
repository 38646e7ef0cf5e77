using UnityEngine;

public class RefreshRotation : MonoBehaviour {

	private bool shouldRotate = false;
	private bool rotating = false;

	public float rotationSpeed;

	void Start () {
	
	}

	void Update () {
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
