using UnityEngine;

public class PassCharacter : MonoBehaviour {
	public PassengerBlockProperties passProperties;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Called when the boarding animation ends; returns the block to the pool.
	/// </summary>
	public void AfterGetOnAnimation() {
		Debug.Log("after get on");
		passProperties.Deactivate();
	}
}
