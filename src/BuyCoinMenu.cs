/*
 * Fills the coin-pack slots from CoinsSettings and shows a new price and bonus coins when the
 * static priceK or coinsK multipliers differ from 1. A slot click becomes an in-app purchase
 * request, and a successful purchase credits the pack plus its bonus.
 */
using UnityEngine;

public class BuyCoinMenu : MonoBehaviour 
{
	public GameObject myGameObject;
	public CoinSlot[] slots;
	public Sprite[] coinsImages;
	public GameObject adsTextGameObject;

	/// <summary>
	/// These multipliers are shared with CoinSlot; a value of 1 means no new price or bonus is
	/// shown.
	/// </summary>
	public static float priceK = 1f;
	public static float coinsK = 1f;


	public string coinsFormat;
	public string priceFormat;

	int itemIndex;

	void Start () 
	{
	}

	void BuyCoinMenu_OnClick (int index)
	{
		itemIndex = index;
		InAppPurchases.Instance.RequestInAppPurchase (itemIndex, InAppRequestDone);
	}

	void InAppRequestDone (int index, bool successful)
	{
		// The pack comes from the callback's index: with 1000 coins and coinsK 1.5, the player
		// gets 1000 + 500 = 1500.
		if(successful)
			MainStatic.instance.AddCoins(CoinsSettings.Instance.inAppCoins[index] + Mathf.RoundToInt(CoinsSettings.Instance.inAppCoins[index]*(BuyCoinMenu.coinsK-1f)), CoinEarnedMethod.Other);
	}


	
	public void Activate () 
	{
		
		// Slot i reads entry i of inAppCoins, inAppPrices and coinsImages, so those arrays must be
		// at least as long as slots.
		for(int i=0;i<slots.Length;i++)
		{
			string currentCoinsString=MathHelper.GetStringWithComma(CoinsSettings.Instance.inAppCoins[i]);
			string currentPriceString = string.Format(priceFormat,MathHelper.GetStringWithComma(CoinsSettings.Instance.inAppPrices[i]));

			string newPrice = string.Empty;
			if(BuyCoinMenu.priceK!=1f)
			{
				newPrice = string.Format(priceFormat,MathHelper.GetStringWithComma(Mathf.RoundToInt(CoinsSettings.Instance.inAppPrices[i]*BuyCoinMenu.priceK)));
			}

			string newCoins = string.Empty;
			if(BuyCoinMenu.coinsK!=1f)
			{
				newCoins = "+"+MathHelper.GetStringWithComma(Mathf.RoundToInt(CoinsSettings.Instance.inAppCoins[i]*(BuyCoinMenu.coinsK-1f)));
			}
			
			slots[i].SetInfo(currentCoinsString,
			                 newCoins,
			                 currentPriceString,
			                 newPrice,
			                 coinsImages[i],
			                 i);
			
			// Removing the handler before adding it keeps a single handler per slot, even when
			// Activate runs many times.
			slots[i].OnClick -= BuyCoinMenu_OnClick;
			slots[i].OnClick += BuyCoinMenu_OnClick;
		}
		

		
		myGameObject.SetActive (true);
	}

	public void Deactivate() 
	{
		myGameObject.SetActive (false);
	}
}
