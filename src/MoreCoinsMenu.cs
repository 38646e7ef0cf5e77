/*
 * A two-page coin menu that pauses everything while it is open. Activate shows the free page for 1
 * and the buy page for any other value. The page buttons swap pages and disable the current page's
 * button. Closing restores the saved alive and sound state, then resumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreCoinsMenu : MonoBehaviour 
{
	public GameObject myGameObject;
	public BuyCoinMenu buyCoinsMenu;
	public FreeCoinsMenu freeCoinsMenu;
	public Button buyCoinsButton;
	public Button freeCoinsButton;
	
	public void Activate (int defaultPage = 0) 
	{
		if(defaultPage == 1)
		{
			FreeCoinsButtonOnClick();
		}
		else
		{
			BuyCoinsButtonOnClick();
		}
		MainStatic.instance.StopEverything ();
		myGameObject.SetActive (true);
	}

	public void Deactivate() 
	{		
		MainStatic.instance.ResumeEverything ();
		myGameObject.SetActive (false);
	}

	public void CloseButton_Click ()
	{
		if(GameManager.instance)
		{
			// This runs only when a GameManager exists; isAlive goes back to the state saved in
			// CanvasStatic.
			GameManager.instance.isAlive = CanvasStatic.instance.isAliveLastState;
			if(CanvasStatic.instance.playingSoundsLastState)
			{
				SoundManager.instance.ResumeSpecialSounds();
			}
		}
		Deactivate ();
	}

	public void FreeCoinsButtonOnClick () 
	{
		buyCoinsMenu.Deactivate ();
		buyCoinsButton.interactable = true;

		freeCoinsMenu.Activate ();
		freeCoinsButton.interactable = false;
	}
	
	public void BuyCoinsButtonOnClick () 
	{
		buyCoinsMenu.Activate ();
		buyCoinsButton.interactable = false;

		freeCoinsMenu.Deactivate ();
		freeCoinsButton.interactable = true;
	}


}
