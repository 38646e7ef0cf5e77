// Stands in for the store billing plugin's PurchaseItem (one purchase as the store reports it).
using SimpleJSON;

/// <summary>One purchase: the fields of the store's purchase data.</summary>
public class PurchaseItem
{
	public string OrderId { get; private set; }
	public string PackageName { get; private set; }
	public string ProductId { get; private set; }
	public long PurchaseTime { get; private set; }
	public string PurchaseToken { get; private set; }

	public static PurchaseItem FromJson(JSONClass json)
	{
		PurchaseItem item = new PurchaseItem();
		item.OrderId = json["orderId"];
		item.PackageName = json["packageName"];
		item.ProductId = json["productId"];
		item.PurchaseTime = json["purchaseTime"].AsLong;
		item.PurchaseToken = json["purchaseToken"];
		return item;
	}
}
