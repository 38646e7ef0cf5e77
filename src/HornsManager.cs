/*
 * Runs the horns store tab over storeDB.horns, with lock state kept in PlayerPrefs under
 * "horn{n}islocked" and the selected horn saved by name as "activehorn". Start opens on the horn
 * whose name matches the saved one, unless a horn offer is active, in which case it opens on the
 * offered horn. ShowHorn redraws the card and rebinds the buy and play buttons, and viewing an
 * unlocked horn makes it the active one. Buying charges coins, using the offer price once, then
 * unlocks and selects the horn.
 */
using UnityEngine;
using UnityEngine.UI;

public class HornsManager : MonoBehaviour {

	public GameObject myObject;
	public Text hornPriceText;
	public GameObject hornLock;
	public Button hornButton;
	public Button playHornButton;
	public GameObject nextHornButton;
	public GameObject previousHornButton;
	public Text hornNameText;

	/// <summary>
	/// Stays 0 when no saved name matches, so the tab then opens on the first horn.
	/// </summary>
	private int currentHorn;

	[Header("Special Offer")]
	public GameObject offerLabel;
	public Text offerText;
	private bool isInOffer;
	private int offerItem;
	private int offerPrice;

	void Awake(){
		if(!MainStatic.instance){
			SceneManager.LoadGame("CarMarketScene");
			enabled = false; // so Start does not run before the load
		}
	}
	void Start () {
		StoreManager2.instance.SetCurrentTab(myObject);
		StoreManager2.instance.SetupNormalBackground();

		// The horn is matched by name, not index. An empty or unmatched name leaves currentHorn at
		// 0, and with duplicate names the first match wins.
		string activeHornName = PlayerPrefs.GetString("activehorn");
		for(int i=0; i<MainStatic.instance.storeDB.horns.Length; i++){
			if(MainStatic.instance.storeDB.horns[i].name == activeHornName){
				currentHorn = i;
				break;
			}
		}

		// The offer applies only to horn offers that name an item.
		if(MainStatic.instance.specialOfferManager.currentOffer == (int)OfferableObject.Horn &&
			MainStatic.instance.specialOfferManager.itemNumber != -1){
			isInOffer = true;
			offerItem = MainStatic.instance.specialOfferManager.itemNumber;
			offerPrice = Mathf.FloorToInt(MainStatic.instance.storeDB.horns[offerItem].price * (1f - MainStatic.instance.specialOfferManager.discountAmount));
			offerText.text = "ﻪﻜﺳ " + string.Format("{0:#,###0}", offerPrice);
			currentHorn = offerItem;
		}
		else{
			isInOffer = false;
		}
		ShowHorn(currentHorn);
	}

	public void MyCarsTabOnClick(){
		SceneManager.LoadMarketScene(SceneManager.myCarsSceneNumber);
	}
	public void RepairshopOnClick(){
		SceneManager.LoadMarketScene(SceneManager.repairsSceneNumber);
	}
	public void BuyCarsTabOnClick(){
		SceneManager.LoadMarketScene(SceneManager.buyCarsSceneNumber);
	}
	public void DriversTabOnClick(){
		SceneManager.LoadMarketScene(SceneManager.driversSceneNumber);
	}
	public void CassettesTabOnClick(){
		SceneManager.LoadMarketScene(SceneManager.cassettesSceneNumber);
	}


	public void ShowHorn(int num){
		hornNameText.text = MainStatic.instance.storeDB.horns[num].name;
		bool isLocked = true;
		// A missing key defaults to 1, so horns start locked.
		switch(PlayerPrefs.GetInt("horn"+num+"islocked", 1)){
		case 1:
			isLocked = true;
			break;
		case 0:
			isLocked = false;
			break;
		}
		if(isLocked){
			hornLock.SetActive(true);
			hornPriceText.text = "ﻪﻜﺳ " + string.Format ("{0:#,###0}", MainStatic.instance.storeDB.horns[num].price);
		}
		else{
			hornLock.SetActive(false);
			// Viewing an unlocked horn saves its name as active, so browsing changes the
			// selection.
			PlayerPrefs.SetString("activehorn", MainStatic.instance.storeDB.horns[num].name);
		}

		// The arrows hide at each end of the array, which keeps NextHornOnClick and
		// PreviousHornOnClick in range.
		if(currentHorn == MainStatic.instance.storeDB.horns.Length - 1){
			nextHornButton.SetActive(false);
		}
		else{
			nextHornButton.SetActive(true);
		}
		if(currentHorn == 0){
			previousHornButton.SetActive(false);
		}
		else{
			previousHornButton.SetActive(true);
		}

		// Clearing before adding leaves one runtime handler per button, each bound to this call's
		// num and isLocked.
		hornButton.onClick.RemoveAllListeners();
		hornButton.onClick.AddListener(delegate {HornCardOnClick(num, isLocked);});
		playHornButton.onClick.RemoveAllListeners();
		playHornButton.onClick.AddListener(delegate {PlayHornOnClick(num);});

		if(isInOffer && num == offerItem){
			offerLabel.SetActive(true);
		}
		else if(offerLabel.activeSelf){
			offerLabel.SetActive(false);
		}
	}
	public void NextHornOnClick(){
		currentHorn ++;
		ShowHorn(currentHorn);
	}
	public void PreviousHornOnClick(){
		currentHorn --;
		ShowHorn(currentHorn);
	}

	/// <summary>
	/// An unlocked card ignores clicks. A locked card is charged the offer price only when it is
	/// the offered item.
	/// </summary>
	public void HornCardOnClick(int num, bool isLocked){
		if(isLocked){
			int price = MainStatic.instance.storeDB.horns[num].price;
			if(isInOffer && num == offerItem){
				price = offerPrice;
			}
			if(MainStatic.instance.moneySystem.CurrentCoins >= price){
				BuyHorn(num);
			}
			else{
				CanvasStatic.instance.OpenStorePanel();
			}
		}
	}

	private void BuyHorn(int num){
		int priceOfBuyingHorn = MainStatic.instance.storeDB.horns[num].price;
		// The offer ends on purchase, so the discount is paid once.
		if(isInOffer && num == offerItem){
			priceOfBuyingHorn = offerPrice;
			MainStatic.instance.specialOfferManager.EndOffer();
			isInOffer = false;
		}

		QuestManager.Instance.BuySomethingFromStore();
		MainStatic.instance.statsManager.AddItemsBought(1);
		MainStatic.instance.moneySystem.DecreaseCoins(priceOfBuyingHorn);
		PlayerPrefs.SetInt("horn"+num+"islocked", 0);
		// The name is saved at purchase time so the bought horn is active even before the tab is
		// redrawn.
		PlayerPrefs.SetString("activehorn", MainStatic.instance.storeDB.horns[num].name);
		hornLock.SetActive(false);
		// Rebinding as unlocked stops a repeat click from charging again.
		hornButton.onClick.RemoveAllListeners();
		hornButton.onClick.AddListener(delegate {HornCardOnClick(num, false);});
	}

	/// <summary>
	/// Plays horn num whether or not it is locked.
	/// </summary>
	public void PlayHornOnClick(int num){
		SoundManager.instance.PlayHornSound(num, false);
	}
}
