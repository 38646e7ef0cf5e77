// Stands in for the store's in-app billing (the game's InAppPurchases plugin front).
using System;

/// <summary>
/// Every purchase comes back unpaid, at once. Only a test may make one purchase pay, by setting
/// PayNextPurchase; the start never sets it.
/// </summary>
public class InAppPurchases
{
	/// <summary>Set by a test: the next purchase is answered paid, then the flag clears.</summary>
	public static bool PayNextPurchase;

	static InAppPurchases instance = new InAppPurchases();

	public static InAppPurchases Instance { get { return instance; } }

	public void RequestInAppPurchase(int itemIndex, Action<int, bool> onDone)
	{
		bool paid = PayNextPurchase;
		PayNextPurchase = false;
		onDone(itemIndex, paid);
	}
}
