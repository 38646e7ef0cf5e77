/*
 * Shows a button that offers coins for watching a video ad. Start reads the reward from the
 * VideoAd entry of the free-coins item list, and a click asks for confirmation before showing the
 * ad. After a shown or installed ad, the coins are added and the button's visibility is checked
 * again.
 */
using UnityEngine;

public class VideoAdNotifier : MonoBehaviour 
{
	public GameObject myGameObject;
	public string zoneID;

	[Multiline]
	public string askString;

	/// <summary>
	/// Stays -1 unless an enabled VideoAd item is found.
	/// </summary>
	int coins = -1;
	bool videoAdNotAvailable;

	void Start () 
	{
		for (int i =0; i < MainStatic.instance.moreCoinsMenu.freeCoinsMenu.items.Length; i++) 
		{
			if (MainStatic.instance.moreCoinsMenu.freeCoinsMenu.items[i].type == FreeCoinItemType.VideoAd) 
			{
				if (MainStatic.instance.moreCoinsMenu.freeCoinsMenu.items[i].isAvailable) {
					coins = MainStatic.instance.moreCoinsMenu.freeCoinsMenu.items [i].rewardCoins;
					videoAdNotAvailable = false;
				} else {
					videoAdNotAvailable = true;
				}
				break;
						
			}
		}
	}

	public void Activate ()
	{
		myGameObject.SetActive (true);
	}

	public void Deactivate () 
	{
		myGameObject.SetActive (false);
	}

	public void Button_Click()
	{
		MainStatic.instance.dialogue.OpenDialogueYesNo ( string.Format(askString,coins) , _ShowAd);
	}

	void _ShowAd ()
	{
		InterestialAdManager.Instance.ShowAd (_Done);
	}

	void _Done (AdShowResult result,string sysName) 
	{
		if (result==AdShowResult.Showed || result == AdShowResult.Installed) 
		{
			MainStatic.instance.AddCoins (coins, CoinEarnedMethod.Other);
		}

		CheckForAd();
	}

	public void CheckForAd ()
	{
		// The button is visible only while the VideoAd item is enabled and the ad manager has an
		// ad ready.
		if(!videoAdNotAvailable && InterestialAdManager.Instance.IsAdAvailable )
		{
			Activate();
		}
		else
		{
			Deactivate();
		}
	}
}
