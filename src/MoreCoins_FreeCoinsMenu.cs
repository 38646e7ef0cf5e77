/*
 * Lists the enabled free-coin offers as slots and grants each offer once, storing the collected
 * flags in PlayerPrefs; the video ad reward repeats while ads are ready. Awake filters the items,
 * Start loads the flags, and Refresh builds the slots once and then updates their state on every
 * call. A click starts the offer's job, and most types are granted when the app resumes from
 * pause.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeCoinsMenu : MonoBehaviour 
{
	public GameObject myGameObject;
	public FreeCoinSlot sample;
	public GameObject freeCoinSlotPrefab;
	public FreeCoinItem[] items;
	public RectTransform contentTransform;
	public float space;
	public string alreadyGetPaidMessage ;

	FreeCoinItem[] mitems;
	int addingCoins;

	FreeCoinSlot[] slots;
	/// <summary>
	/// This field is static, so every instance shares one set of collected flags, indexed by the
	/// FreeCoinItemType value.
	/// </summary>
	static BitwiseFlag freeCoins = new BitwiseFlag();

	FreeCoinItemType requestedItem;
	bool isRequestValid;


	void Awake ()
	{
		// The first pass counts the items with isAvailable set, and the second copies them in
		// order into mitems.
		int count = 0;
		for(int i =0;i<items.Length;i++)
		{
			if(items[i].isAvailable)
				count ++;
		}

		mitems = new FreeCoinItem[count];

		int newCount = 0;
		for(int i =0;i<items.Length;i++)
		{
			if(items[i].isAvailable)
			{
				mitems[newCount] = items[i];
				newCount ++;
			}
		}
			
	}

	void Start () 
	{
		_Load ();
		Refresh ();
	}

	void OnEnable ()
	{

		Refresh ();
	}

	public void Refresh ()
	{
		if(mitems == null)
			return;

		// Slots are created only on the first call; later calls just update them.
		if(slots==null || slots.Length == 0)
		{
			float v = sample.myTransform.anchoredPosition.y;
			slots = new FreeCoinSlot[mitems.Length];

			for(int i =0 ;i <slots.Length;i++)
			{
				if(i==0)
				{		
					// The scene's sample slot becomes slot 0. The others are prefab copies placed
					// under the same parent, stretched across its width and anchored to its top.
					slots[i] = sample;
				}
				else
				{
					slots[i] = GameObject.Instantiate(freeCoinSlotPrefab).GetComponent<FreeCoinSlot>();
					slots[i].myTransform.SetParent(slots[0].myTransform.parent);
					slots[i].myTransform.localScale = Vector3.one;
					Vector2 anchoredPos = slots[i].myTransform.anchoredPosition;
					anchoredPos.y = v;
					slots[i].myTransform.anchoredPosition = anchoredPos;
					slots[i].myTransform.localPosition = new Vector3(slots[i].myTransform.localPosition.x,slots[i].myTransform.localPosition.y,0);
					slots[i].myTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,0,0);
					slots[i].myTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right,0,0);
					slots[i].myTransform.anchorMin = new Vector2(0,1);
					slots[i].myTransform.anchorMax = new Vector2(1,1);
				}

				// Each slot sits below the previous one by its own height plus space.
				v -= (slots[i].myTransform.rect.height + space);
				slots[i].enabledIcon.sprite  = mitems[i].icon;
				slots[i].disabledIcon.sprite  = mitems[i].deactiveIcon;
				slots[i].name = "Free Coin Slot "+i;
				slots[i].OnClick+=FreeCoinsMenu_OnClick;
			}

			// With a slot height of 100, a space of 10 and 3 slots, the content height becomes 110
			// * 3 + 20 = 350.
			contentTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,(slots[0].myTransform.rect.height + space) * slots.Length + space*2);
		}

		for(int i =0 ;i <mitems.Length;i++)
		{
			slots[i].Activate(mitems[i].line,mitems[i].rewardCoins,IsFreeCoinAvailable(mitems[i].type),mitems[i].type);
		}


	}

	void FreeCoinsMenu_OnClick (FreeCoinItemType type)
	{
		MainStatic.instance.DoFreeCoinJob(type);

		// The request is remembered so that returning to the app after the job can grant the
		// reward.
		isRequestValid = true;
		requestedItem = type;
	}

	void _VideoAdComplete (AdShowResult result)
	{
		if(result == AdShowResult.Showed || result == AdShowResult.Installed)
		{
			SuccessfullyDone(FreeCoinItemType.VideoAd);
		}
	}

	void OnApplicationPause (bool paused)
	{
		if(!paused)
		{
			if(isRequestValid)
			{
				isRequestValid = false;
				// VideoAd, InstallMotori2 and UpdateTheGame are not granted on resume.
				if(requestedItem!=FreeCoinItemType.VideoAd 
				   && requestedItem!=FreeCoinItemType.InstallMotori2 
				   && requestedItem!= FreeCoinItemType.UpdateTheGame
				   )
				SuccessfullyDone(requestedItem);
			}
		}
	}



	public void SuccessfullyDone (FreeCoinItemType item)
	{
		// VideoAd passes on every call; any other type passes only if it has not been collected
		// yet, and otherwise the already-paid message is shown.
		if(item == FreeCoinItemType.VideoAd || IsFreeCoinAvailable(item))
		{
			string line = string.Empty;
			for(int  i =0 ;i < mitems.Length;i++)
			{
				if(mitems[i].type == item)
				{
					addingCoins = mitems[i].rewardCoins;
					line = mitems[i].thankyouLine;
					break;
				}
			}

			FreeCoinCollected(item);
			
			Refresh ();
			
			// addingCoins is kept so that the dialogue's _AddCoins callback credits this reward.
			MainStatic.instance.dialogue.OpenDialogueOK(line,_AddCoins);
		}
		else
		{
			MainStatic.instance.dialogue.OpenDialogueOK(alreadyGetPaidMessage);
		}
		Refresh ();
	}



	void _AddCoins ()
	{
		MainStatic.instance.AddCoins (addingCoins, CoinEarnedMethod.Other);
	}

	void _ActivateAgain ()
	{
		Refresh ();
	}

	public void Activate () 
	{
		myGameObject.SetActive (true);
	}

	public void Deactivate() 
	{
		myGameObject.SetActive (false);
	}

	static void _Load ()
	{
		freeCoins.FromInt(PlayerPrefs.GetInt("fc123#",0));
	}


	static void _Save ()
	{
		PlayerPrefs.SetInt("fc123#",freeCoins.ToInt());
	}

	public static bool IsFreeCoinAvailable(FreeCoinItemType item)
	{
		if(item == FreeCoinItemType.VideoAd)
			return InterestialAdManager.Instance.IsAdAvailable;
		// A set flag means the offer has already been collected.
		return !freeCoins[(int)item];
	}

	public static void FreeCoinCollected (FreeCoinItemType item)
	{
		// Video ads are never recorded, so they can be earned again.
		if (item != FreeCoinItemType.VideoAd) 
		{
			freeCoins [(int)item] = true;
			_Save ();
		}
	}
}

[System.Serializable]
public class FreeCoinItem
{
	public string line;
	public string thankyouLine;
	public FreeCoinItemType type;
	public int rewardCoins;
	public Sprite icon;
	public Sprite deactiveIcon;
	public bool isAvailable;
}
