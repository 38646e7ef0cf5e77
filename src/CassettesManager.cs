/*
 * Runs a store tab that shows one cassette at a time from MainStatic.instance.storeDB.cassettes
 * and keeps each lock state in PlayerPrefs under "music{n}islocked". Start chooses the first card:
 * the offered cassette if a cassette offer is active, otherwise index 0. ShowCassette redraws the
 * card, price, arrows and button listeners for one index. The next and previous buttons step
 * currentCassette and call ShowCassette again. Clicking a locked card buys it if there are enough
 * coins and opens the store panel if not; buying charges coins, unlocks the key and adds the track
 * to SoundManager.instance.availableMusic.
 */
using UnityEngine;
using UnityEngine.UI;

public class CassettesManager : MonoBehaviour {

	public GameObject myObject;
	public Text cassettePriceText;
	public GameObject cassetteLock;
	public Button cassetteButton;
	public Button playCassetteButton;
	public GameObject nextCassetteButton;
	public GameObject previousCassetteButton;
	public Text cassetteNameText;

	/// <summary>
	/// Index into storeDB.cassettes of the card on screen. The arrows hide at 0 and at Length-1, so
	/// stepping only through them keeps it in range.
	/// </summary>
	private int currentCassette;

	[Header("Special Offer")]
	public GameObject offerLabel;
	public Text offerText;
	private bool isInOffer;
	private int offerItem;
	/// <summary>
	/// Discounted price, floored. For example, a price of 1000 with a discountAmount of 0.25 gives
	/// FloorToInt(750f) = 750.
	/// </summary>
	private int offerPrice;

	void Awake(){
		// All the later code reads MainStatic.instance, so without it the game is loaded from the
		// named scene instead.
		if(!MainStatic.instance){
			SceneManager.LoadGame("CarMarketScene");
			enabled = false; // so Start does not run before the load
		}
	}
	void Start () {
		StoreManager2.instance.SetCurrentTab(myObject);
		StoreManager2.instance.SetupNormalBackground();

		// The offer applies only when its type is cassette and it names an item; an itemNumber of
		// -1 means no item.
		if(MainStatic.instance.specialOfferManager.currentOffer == (int)OfferableObject.Cassette &&
			MainStatic.instance.specialOfferManager.itemNumber != -1){
			isInOffer = true;
			offerItem = MainStatic.instance.specialOfferManager.itemNumber;
			offerPrice = Mathf.FloorToInt(MainStatic.instance.storeDB.cassettes[offerItem].price * (1f - MainStatic.instance.specialOfferManager.discountAmount));
			offerText.text = "ﻪﻜﺳ " + string.Format("{0:#,###0}", offerPrice);
			// The tab opens on the offered cassette so the offer label is seen at once.
			currentCassette = offerItem;
		}
		else{
			isInOffer = false;
			currentCassette = 0;
		}
		ShowCassette(currentCassette);
	}

	void Update () {
	
	}

	/// <summary>
	/// Each tab handler here restarts the menu music unless the player's own music is playing, then
	/// loads the market scene by its number.
	/// </summary>
	public void MyCarsTabOnClick(){
		if(SoundManager.instance.currentMusic != SoundManager.musicType.MyOwn){
			SoundManager.instance.PlayMenuMusic();
		}
		SceneManager.LoadMarketScene(SceneManager.myCarsSceneNumber);
	}
	public void RepairshopOnClick(){
		if(SoundManager.instance.currentMusic != SoundManager.musicType.MyOwn){
			SoundManager.instance.PlayMenuMusic();
		}
		SceneManager.LoadMarketScene(SceneManager.repairsSceneNumber);
	}
	public void BuyCarsTabOnClick(){
		if(SoundManager.instance.currentMusic != SoundManager.musicType.MyOwn){
			SoundManager.instance.PlayMenuMusic();
		}
		SceneManager.LoadMarketScene(SceneManager.buyCarsSceneNumber);
	}
	public void DriversTabOnClick(){
		if(SoundManager.instance.currentMusic != SoundManager.musicType.MyOwn){
			SoundManager.instance.PlayMenuMusic();
		}
		SceneManager.LoadMarketScene(SceneManager.driversSceneNumber);
	}
	public void HornsTabOnClick(){
		if(SoundManager.instance.currentMusic != SoundManager.musicType.MyOwn){
			SoundManager.instance.PlayMenuMusic();
		}
		SceneManager.LoadMarketScene(SceneManager.hornsSceneNumber);
	}


	public void ShowCassette(int num){
		// The displayed number is 1-based, so index 0 shows 1.
		cassetteNameText.text = (num+1) + " ﺭﺍﻮﻧ";
		bool isLocked = true;
		// A missing key defaults to 1, so every cassette starts locked. A stored value other than
		// 0 or 1 leaves isLocked true.
		switch(PlayerPrefs.GetInt("music"+num+"islocked", 1)){
		case 1:
			isLocked = true;
			break;
		case 0:
			isLocked = false;
			break;
		}
		if(isLocked){
			cassetteLock.SetActive(true);
			cassettePriceText.text = "ﻪﻜﺳ " + string.Format ("{0:#,###0}", MainStatic.instance.storeDB.cassettes[num].price);
		}
		else{
			cassetteLock.SetActive(false);
		}

		// The arrows test currentCassette rather than num; the two agree because every caller here
		// passes currentCassette.
		if(currentCassette == MainStatic.instance.storeDB.cassettes.Length - 1){
			nextCassetteButton.SetActive(false);
		}
		else{
			nextCassetteButton.SetActive(true);
		}
		if(currentCassette == 0){
			previousCassetteButton.SetActive(false);
		}
		else{
			previousCassetteButton.SetActive(true);
		}

		// Runtime listeners are cleared first so each redraw leaves one handler per button. Each
		// delegate captures this call's num and isLocked.
		cassetteButton.onClick.RemoveAllListeners();
		cassetteButton.onClick.AddListener(delegate {CassetteCardOnClick(num, isLocked);});

		playCassetteButton.onClick.RemoveAllListeners();
		playCassetteButton.onClick.AddListener(delegate { PlayCassetteOnClick(num);});

		if(isInOffer && num == offerItem){
			offerLabel.SetActive(true);
		}
		else if(offerLabel.activeSelf){
			offerLabel.SetActive(false);
		}
	}
	public void NextCassetteOnClick(){
		currentCassette ++;
		ShowCassette(currentCassette);
	}
	public void PreviousCassetteOnClick(){
		currentCassette --;
		ShowCassette(currentCassette);
	}

	/// <summary>
	/// A click on an unlocked card does nothing. A locked card is charged the offer price when it
	/// is the offered item.
	/// </summary>
	public void CassetteCardOnClick(int num, bool isLocked){
		if(isLocked){
			int price = MainStatic.instance.storeDB.cassettes[num].price;
			if(isInOffer && num == offerItem){
				price = offerPrice;
			}
			if(MainStatic.instance.moneySystem.CurrentCoins >= price){
				BuyCassette(num);
			}
			else{
				CanvasStatic.instance.OpenStorePanel();
			}
		}
	}
	private void BuyCassette(int num){
		int priceOfBuyingCass = MainStatic.instance.storeDB.cassettes[num].price;
		// The discount is used once. EndOffer and clearing isInOffer make later views and
		// purchases use the list price.
		if(isInOffer && num == offerItem){
			priceOfBuyingCass = offerPrice;
			MainStatic.instance.specialOfferManager.EndOffer();
			isInOffer = false;
		}

		QuestManager.Instance.BuySomethingFromStore();
		MainStatic.instance.statsManager.AddItemsBought(1);
		MainStatic.instance.moneySystem.DecreaseCoins(priceOfBuyingCass);
		cassetteLock.SetActive(false);
		PlayerPrefs.SetInt("music"+num+"islocked", 0);
		// The same index selects the track in SoundManager.instance.music.
		SoundManager.instance.availableMusic.Add(SoundManager.instance.music[num]);
		// Rebinding as unlocked stops a second click from charging again, without redrawing the
		// whole card.
		cassetteButton.onClick.RemoveAllListeners();
		cassetteButton.onClick.AddListener(delegate {CassetteCardOnClick(num, false);});
	}

	/// <summary>
	/// Plays track num whether or not the cassette is locked.
	/// </summary>
	public void PlayCassetteOnClick(int num){
		SoundManager.instance.PlayMusic(num);
	}
}
