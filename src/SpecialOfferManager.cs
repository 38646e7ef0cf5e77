using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One discounted store item at a time, picked at game over among the items the player does not
/// own. currentOffer holds an OfferableObject value, itemNumber indexes its StoreDB list (for
/// bumpers and spoilers, those of the active car model), and -1 means no offer.
/// </summary>
public class SpecialOfferManager : MonoBehaviour
{
	public float minDiscount;
	public float maxDiscount;

	[HideInInspector]
	public int currentOffer;
	[HideInInspector]
	public int itemNumber = -1;
	[HideInInspector]
	public float discountAmount;

	/// <summary>
	/// Every unowned item is equally likely. With nothing left to buy, no offer is set. Bumper,
	/// spoiler and tyre 0 come with the car, and drivers with a negative price are sold for money.
	/// </summary>
	public void SetObjectToOffer()
	{
		StoreDB storeDB = MainStatic.instance.storeDB;
		int model = PlayerPrefs.GetInt("activemodel", 0);
		List<int> offers = new List<int>();
		List<int> items = new List<int>();

		for (int i = 0; i < storeDB.cars.Length; i++)
			if (PlayerPrefs.GetInt("numberOfCars" + i, 0) == 0)
				Add(offers, items, OfferableObject.Car, i);
		for (int i = 1; i < storeDB.cars[model].bumperPrices.Length; i++)
			if (PlayerPrefs.GetInt("model" + model + "bumper" + i + "hasbought", 0) == 0)
				Add(offers, items, OfferableObject.Bumper, i);
		for (int i = 1; i < storeDB.cars[model].spoilerPrices.Length; i++)
			if (PlayerPrefs.GetInt("model" + model + "spoiler" + i + "hasbought", 0) == 0)
				Add(offers, items, OfferableObject.Spoiler, i);
		for (int i = 1; i < storeDB.tyres.Length; i++)
			if (PlayerPrefs.GetInt("tyre" + i + "hasbought", 0) == 0)
				Add(offers, items, OfferableObject.Tyre, i);
		for (int i = 0; i < storeDB.drivers.Length; i++)
			if (PlayerPrefs.GetInt("driver" + i + "islocked", 1) == 1 && storeDB.drivers[i].price >= 0)
				Add(offers, items, OfferableObject.Driver, i);
		for (int i = 0; i < storeDB.cassettes.Length; i++)
			if (PlayerPrefs.GetInt("music" + i + "islocked", 1) == 1)
				Add(offers, items, OfferableObject.Cassette, i);
		for (int i = 0; i < storeDB.horns.Length; i++)
			if (PlayerPrefs.GetInt("horn" + i + "islocked", 1) == 1)
				Add(offers, items, OfferableObject.Horn, i);

		if (offers.Count == 0)
		{
			EndOffer();
			return;
		}

		int pick = Random.Range(0, offers.Count);
		currentOffer = offers[pick];
		itemNumber = items[pick];
		discountAmount = Random.Range(minDiscount, maxDiscount);
	}

	public void EndOffer()
	{
		itemNumber = -1;
	}

	static void Add(List<int> offers, List<int> items, OfferableObject offer, int item)
	{
		offers.Add((int)offer);
		items.Add(item);
	}
}
