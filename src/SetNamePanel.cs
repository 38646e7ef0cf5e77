/*
 * Shows a name-entry panel, optionally with an exit button, and on OK stores a non-empty name in
 * MainStatic and PlayerPrefs ("playername") and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetNamePanel : MonoBehaviour {

	public GameObject myGameObject;
	public GameObject exitButton;
	public GameObject shouldEnterNameText;
	public Text nameFAText;

	public void OpenSetNamePanel (bool shouldHaveExitButton) {
		shouldEnterNameText.SetActive(false);
		if(shouldHaveExitButton)
		{
			exitButton.SetActive(true);
		}
		else
		{
			exitButton.SetActive(false);
		}
		myGameObject.SetActive(true);
	}
	
	public void OKButtonOnClick ()
	{
		// An empty name keeps the panel open and shows the enter-name prompt.
		if(nameFAText.text != string.Empty)
		{
			MainStatic.instance.PlayerName = nameFAText.text;
			PlayerPrefs.SetString("playername", nameFAText.text);
			myGameObject.SetActive(false);
		}
		else
		{
			shouldEnterNameText.SetActive(true);
		}
	}
	
	public void ExitButtonOnClick ()
	{
		myGameObject.SetActive(false);
	}
}
