/*
 * Parses a purchase response JSON into a success flag plus either the purchased item or an error.
 */
using SimpleJSON;

namespace SimpleJSON
{
	public class BuyResult
	{
		bool _success;
		PurchaseItem _purchaseItem;
		InAppError _error;

		public static BuyResult FromJson(string json)
		{
			BuyResult result = new BuyResult();

			var root = JSON.Parse(json);
			result._success = root["success"].AsBool;
			// Only one of the item and the error is filled, so the other getter returns null.
			if (result._success)
			{
				result._purchaseItem = PurchaseItem.FromJson(root["item"].AsObject);
			}
			else
			{
				result._error = InAppError.Create(root["error"]);
			}
			return result;
		}

		public InAppError GetError()
		{
			return _error;
		}
		public bool IsSuccess()
		{
			return _success;
		}

		public PurchaseItem GetPurchaseItem()
		{
			return _purchaseItem;
		}

	}
}
