// Stands in for the maker's cross-promotion SDK, SytaVel.SytaVelProduct.
using System;

namespace SytaVel
{
	/// <summary>A promotion is always loaded; showing it is closed at once, which calls back.</summary>
	public static class SytaVelProduct
	{
		public static bool IsLoaded { get { return true; } }

		public static void ShowProduct(Action onDone)
		{
			onDone();
		}
	}
}
