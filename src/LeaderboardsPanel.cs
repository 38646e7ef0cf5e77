/*
 * Hides the panel's object when the exit button is clicked. Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsPanel : MonoBehaviour {
	
	public GameObject myGameObject;

	void Start () {
	
	}

	void Update () {

	}
	
	public void ExitButtonOnClick(){
		myGameObject.SetActive(false);
	}
}
