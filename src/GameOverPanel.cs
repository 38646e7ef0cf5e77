/*
 * Fills the discount offer card each time the game-over panel is enabled. OnEnable asks the
 * special offer manager to pick an item if none is set, runs the money system's offer check and
 * refreshes the video ad notice. SetOfferUI uses currentOffer and itemNumber to read the item's
 * sprite, price and description from the store database. It shows the discounted price and wraps
 * the description with BreakIntoLines. Clicking the offer restores the time scale and loads the
 * car market scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour {

	public Image offerImage;
	public Text offerPrice;
	public Text offerDescription;

	public Sprite cassettePreview;
	public Sprite hornPreview;

	public VideoAdNotifier videoAdNotifer;

	private int activeModel;

	void OnEnable () {
		// An itemNumber of -1 means no item is picked. If it is still -1 after SetObjectToOffer,
		// SetOfferUI blanks the card.
		if(MainStatic.instance.specialOfferManager.itemNumber == -1)
			MainStatic.instance.specialOfferManager.SetObjectToOffer();
		
		MainStatic.instance.moneySystem.CheckForOffer();
		
		SetOfferUI();
		videoAdNotifer.CheckForAd();
	}

	void SetOfferUI(){

		// Nothing left to offer: the offer shows no image and no texts.
		if(MainStatic.instance.specialOfferManager.itemNumber == -1){
			offerImage.enabled = false;
			offerPrice.text = offerDescription.text = string.Empty;
			return;
		}

		// Bumpers and spoilers are indexed within the active car model read from PlayerPrefs,
		// which defaults to model 0.
		activeModel = PlayerPrefs.GetInt("activemodel", 0);

		int price = 0;
		Sprite sprite = null;
		string description = string.Empty;

		// Item sprites are shown at 0.7 scale. Only the car case resets the scale to full size.
		offerImage.rectTransform.localScale = new Vector3(0.7f, 0.7f, 1f);

		switch((OfferableObject)MainStatic.instance.specialOfferManager.currentOffer){

		case OfferableObject.Car:
			offerImage.rectTransform.localScale = new Vector3(1, 1, 1);

			sprite = MainStatic.instance.storeDB.cars[MainStatic.instance.specialOfferManager.itemNumber].offerSprite;
			price = MainStatic.instance.storeDB.cars[MainStatic.instance.specialOfferManager.itemNumber].carPrice;
			description = MainStatic.instance.storeDB.cars[MainStatic.instance.specialOfferManager.itemNumber].offerDescription;
			break;

		case OfferableObject.Bumper:
			
			sprite = MainStatic.instance.storeDB.cars[activeModel].bumperPreviews[MainStatic.instance.specialOfferManager.itemNumber];
			price = MainStatic.instance.storeDB.cars[activeModel].bumperPrices[MainStatic.instance.specialOfferManager.itemNumber];
			description = MainStatic.instance.storeDB.cars[activeModel].bumperDescriptions[MainStatic.instance.specialOfferManager.itemNumber];
			break;

		case OfferableObject.Spoiler:
			
			sprite = MainStatic.instance.storeDB.cars[activeModel].spoilerPreviews[MainStatic.instance.specialOfferManager.itemNumber];
			price = MainStatic.instance.storeDB.cars[activeModel].spoilerPrices[MainStatic.instance.specialOfferManager.itemNumber];
			
			description = MainStatic.instance.storeDB.cars[activeModel].spoilerDescriptions[MainStatic.instance.specialOfferManager.itemNumber];
			break;

		case OfferableObject.Tyre:

			sprite = MainStatic.instance.storeDB.tyres[MainStatic.instance.specialOfferManager.itemNumber].sprite;
			price = MainStatic.instance.storeDB.tyres[MainStatic.instance.specialOfferManager.itemNumber].price;

			description = MainStatic.instance.storeDB.tyres[MainStatic.instance.specialOfferManager.itemNumber].offerDescription;
			break;
			
		case OfferableObject.Driver:

			sprite = MainStatic.instance.storeDB.drivers[MainStatic.instance.specialOfferManager.itemNumber].picture;
			price = MainStatic.instance.storeDB.drivers[MainStatic.instance.specialOfferManager.itemNumber].price;

			description = MainStatic.instance.storeDB.drivers[MainStatic.instance.specialOfferManager.itemNumber].offerDescription;
			break;
			
		case OfferableObject.Cassette:

			sprite = cassettePreview;
			price = MainStatic.instance.storeDB.cassettes[MainStatic.instance.specialOfferManager.itemNumber].price;

			description = MainStatic.instance.storeDB.cassettes[MainStatic.instance.specialOfferManager.itemNumber].offerDescription;
			break;

		case OfferableObject.Horn:

			sprite = hornPreview;
			price = MainStatic.instance.storeDB.horns[MainStatic.instance.specialOfferManager.itemNumber].price;

			description = MainStatic.instance.storeDB.horns[MainStatic.instance.specialOfferManager.itemNumber].offerDescription;
			break;

		}

		offerImage.sprite = sprite;
		// The image takes the sprite's pixel size, and the scale set above then applies on top of
		// it.
		offerImage.SetNativeSize();

		// Example: a price of 10000 with a discountAmount of 0.2 floors to 8000 and displays as
		// "8,000" after the fixed prefix text.
		offerPrice.text = "ﻪﻜﺳ " + string.Format("{0:#,###0}", Mathf.FloorToInt(price * (1f - MainStatic.instance.specialOfferManager.discountAmount)));
		if(description != string.Empty){
			// Wraps the description at 30 characters. An empty description falls back to the
			// store's general offer text.
			offerDescription.text = BreakIntoLines(description, 30);
		}else{
			offerDescription.text = MainStatic.instance.storeDB.generalOfferDescription;
		}
	}

	public void SpecialOfferOnClick(){

		// Sets time back to normal speed before the market scene loads.
		Time.timeScale = 1;
		SceneManager.LoadScene("CarMarketScene");

	}



	/// <summary>
	/// Splits the text on "\n", dropping empty lines. Each line is cut from its end: the cut is at
	/// the first space at or after Length - lineLength, the part after it becomes a line, and the
	/// rest is processed again. Chunks are appended in the order they were cut, so the last chunk
	/// comes first, and each ends with a newline. Example: "aaa bbb ccc" with lineLength 7 cuts at
	/// index 7 and gives "ccc", then "aaa bbb".
	/// </summary>
	public static string BreakIntoLines(string text, int lineLength) {
        string remainingText = text;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        string[] cLines = remainingText.Split(new string[]{"\n"}, System.StringSplitOptions.RemoveEmptyEntries);
        foreach(var cLine in cLines) {
            remainingText = cLine;
            System.Collections.Generic.List<string> buffer = new System.Collections.Generic.List<string>();
            for (;;) {
                if (remainingText.Length <= lineLength) {
                    buffer.Add(remainingText.Trim());
                    break;
                }
                int thisCount = -1;
                thisCount = remainingText.IndexOf(@" ", remainingText.Length - lineLength);
                // When no space is found, the remainder stays as one line, even if it is longer
                // than lineLength.
                if (thisCount == -1) {
                    buffer.Add(remainingText.Trim());
                    break;
                }
                buffer.Add(remainingText.Substring(thisCount).Trim());
                remainingText = remainingText.Substring(0, thisCount).Trim();
            }
            for(int i = 0; i < buffer.Count; i++) {
                sb.AppendLine(buffer[i]);
            }
        }
        return sb.ToString();
    }

}
