/*
 * Public methods that switch one assigned GameObject on or off.
 */
using UnityEngine;

public class DeactivateObject : MonoBehaviour {

	public GameObject obj;
	
	public void ActivateObj() {
		obj.SetActive(true);
	}
	public void DeactivateObj() {
		obj.SetActive(false);
	}

}
