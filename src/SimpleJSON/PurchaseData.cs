/*
 * Turns a JSON array of purchases into PurchaseData entries, each holding the SKU, purchased item
 * and signature, kept in array order.
 */
using SimpleJSON;
using System.Collections.Generic;

namespace SimpleJSON
{
	public class PurchaseData
	{
		string _sku;
		PurchaseItem _purchaseItem;
		string _signature;
		
		public static List<PurchaseData> FromJsonArray(JSONArray array)
		{
			var items = new List<PurchaseData>();
			for (int i = 0; i < array.Count; i++)
			{
				var arrayItem = array[i];
				// The sku and signature nodes are converted to strings implicitly, while
				// purchaseItem is read as an object and parsed by PurchaseItem.
				items.Add(new PurchaseData
				          {
					_sku = arrayItem["sku"],
					_purchaseItem = PurchaseItem.FromJson(arrayItem["purchaseItem"].AsObject),
					_signature = arrayItem["signature"]
				});
			}
			return items;
		}

		public string GetSku()
		{
			return _sku;
		}

		public PurchaseItem GetPurchaseItem()
		{
			return _purchaseItem;
		}
		public string GetSignature()
		{
			return _signature;
		}
	}
}
