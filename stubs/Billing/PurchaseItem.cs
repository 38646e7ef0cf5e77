// Stands in for the store billing plugin's PurchaseItem (one purchase as the store reports it).
using SimpleJSON;

/// <summary>One purchase: the product of the store's purchase data.</summary>
public class PurchaseItem
{
	public string ProductId { get; private set; }

	public static PurchaseItem FromJson(JSONClass json)
	{
		PurchaseItem item = new PurchaseItem();
		item.ProductId = json["productId"];
		return item;
	}
}
