// Stands in for the store billing plugin's ProductDetail (one product of a product-details reply).
using SimpleJSON;

/// <summary>One product as the store lists it.</summary>
public class ProductDetail
{
	public string ProductId { get; private set; }

	public static ProductDetail FromJsonNode(JSONNode node)
	{
		ProductDetail detail = new ProductDetail();
		detail.ProductId = node["productId"];
		return detail;
	}
}
