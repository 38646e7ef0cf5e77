/*
 * Pause panel that, each time it is enabled, sets the sound toggle from the saved setting and
 * fires its Open animation trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour {
	public Toggle soundEnabledToggle;
	public Text playerNameText;

    public Animator animator;

	void OnEnable(){
		GameManager.instance.dontSave = true;

		// A missing key defaults to 1, so sound shows as on when nothing has been saved.
		soundEnabledToggle.isOn =  PlayerPrefs.GetInt("_sound", 1) == 1;

		GameManager.instance.dontSave = false;

        animator.SetTrigger("Open");
	}
	public void SetPlayerName(string pName){
		playerNameText.text = pName;
	}

	public void PlayerNameOnClick(){
		MainStatic.instance.OpenSetNamePanel(true);
	}
}
