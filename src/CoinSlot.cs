/*
 * Represents one coin-pack button. SetInfo fills its texts, its sprite and its pack index, and
 * shows the bonus and new-price overlays only while BuyCoinMenu's multipliers differ from 1.
 * Clicked reports that index to subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinSlot : MonoBehaviour 
{
	public delegate void coinSlotClicked (int index);
	public event coinSlotClicked OnClick;

	public Text coinsText;
	public Text newCoinsText;
	public Text priceText;
	public Text newPriceText;
	public GameObject newpriceGameObject;
	public GameObject newCoinsGameObject;  
	public Image coinsImage;

	int index;

	public void Clicked () 
	{
		// With no subscribers, the click is ignored.
		if(OnClick!=null)
		OnClick (index);
	}

	public void SetInfo(string coinsAmountText,string newCoinsText, string priceAmountText,string newPriceText, Sprite coinsSprite ,int index)
	{
		if(BuyCoinMenu.priceK!=1f)
		{
			this.newPriceText.text = newPriceText;
			newpriceGameObject.SetActive(true);
		}
		else
		{
			newpriceGameObject.SetActive(false);
		}
		if(BuyCoinMenu.coinsK!=1f)
		{
			this.newCoinsText.text = newCoinsText;
			newCoinsGameObject.SetActive(true);
		}
		else
		{
			newCoinsGameObject.SetActive(false);
		}

		coinsText.text = coinsAmountText;
		priceText.text = priceAmountText;
		coinsImage.sprite = coinsSprite;
		// Resizes the image to the pixel size of the new sprite.
		coinsImage.SetNativeSize ();
		this.index = index;
	}
}
