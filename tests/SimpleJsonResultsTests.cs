/*
 * Feeds hand-written JSON through BuyResult, GetSkuDetailResult and LoginResult's FromJson and
 * PurchaseData.FromJsonArray. The tests check that the success flag decides which of the payload
 * or the error is filled, with the other read back as null, and that arrays keep their order. Item
 * and Error are shared pieces spliced into the larger strings.
 */
using SimpleJSON;
using Xunit;

public class SimpleJsonResultsTests
{
	/// <summary>
	/// Only productId is checked later, so the other fields just need to parse.
	/// </summary>
	const string Item = "{\"orderId\":\"o-1\",\"packageName\":\"com.example.taxi\",\"productId\":\"coins_1\",\"purchaseTime\":1450000000000,\"purchaseState\":0,\"developerPayload\":\"pay\",\"purchaseToken\":\"tok\"}";
	const string Error = "{\"code\":7,\"message\":\"Item already owned\"}";

	[Fact]
	public void BuyResult_ReadsItemOnSuccessAndErrorOnFailure()
	{
		BuyResult ok = BuyResult.FromJson("{\"success\":true,\"item\":" + Item + "}");
		Assert.True(ok.IsSuccess());
		Assert.Null(ok.GetError());
		Assert.Equal("coins_1", ok.GetPurchaseItem().ProductId);

		// On failure the item is null and the error code comes from the nested object, 7 here.
		BuyResult failed = BuyResult.FromJson("{\"success\":false,\"error\":" + Error + "}");
		Assert.False(failed.IsSuccess());
		Assert.Null(failed.GetPurchaseItem());
		Assert.Equal(7, failed.GetError().Code);
	}

	[Fact]
	public void GetSkuDetailResult_ReadsProductsInOrderOnSuccessAndErrorOnFailure()
	{
		GetSkuDetailResult ok = GetSkuDetailResult.FromJson("{\"success\":true,\"products\":[" +
			"{\"productId\":\"coins_1\",\"type\":\"inapp\",\"price\":\"1000\",\"title\":\"Coins \\u0031\",\"description\":\"a\"}," +
			"{\"productId\":\"coins_2\",\"type\":\"inapp\",\"price\":\"2000\",\"title\":\"Coins 2\",\"description\":\"b\"}]}");
		Assert.True(ok.IsSuccess());
		Assert.Null(ok.GetError());
		// A count of 2 with coins_1 first shows the products keep their order.
		Assert.Equal(2, ok.GetProductsDetails().Count);
		Assert.Equal("coins_1", ok.GetProductsDetails()[0].ProductId);

		GetSkuDetailResult failed = GetSkuDetailResult.FromJson("{\"success\":false,\"error\":" + Error + "}");
		Assert.False(failed.IsSuccess());
		Assert.Null(failed.GetProductsDetails());
		Assert.Equal(7, failed.GetError().Code);
	}

	[Fact]
	public void LoginResult_ReadsErrorOnlyOnFailure()
	{
		LoginResult ok = LoginResult.FromJson("{\"success\":true}");
		Assert.True(ok.IsSuccess());
		Assert.Null(ok.GetError());

		// A login has no payload, so only the error side differs between the two results.
		LoginResult failed = LoginResult.FromJson("{\"success\":false,\"error\":{\"code\":3,\"message\":\"Billing unavailable\"}}");
		Assert.False(failed.IsSuccess());
		Assert.Equal(3, failed.GetError().Code);
	}

	[Fact]
	public void PurchaseData_ReadsEachEntryInOrderAndAnEmptyArrayAsNoEntries()
	{
		// The second entry's purchase item holds only productId, which is enough for ProductId to
		// be read.
		JSONArray owned = JSON.Parse("[{\"sku\":\"coins_1\",\"purchaseItem\":" + Item + ",\"signature\":\"sig-1\"}," +
			"{\"sku\":\"driver_5\",\"purchaseItem\":{\"productId\":\"driver_5\"},\"signature\":\"sig-2\"}]").AsArray;
		var items = PurchaseData.FromJsonArray(owned);
		Assert.Equal(2, items.Count);
		Assert.Equal("coins_1", items[0].GetSku());
		Assert.Equal("sig-1", items[0].GetSignature());
		Assert.Equal("driver_5", items[1].GetPurchaseItem().ProductId);

		// An empty array gives an empty list, not null.
		Assert.Empty(PurchaseData.FromJsonArray(JSON.Parse("[]").AsArray));
	}
}
