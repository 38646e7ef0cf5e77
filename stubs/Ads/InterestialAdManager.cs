// Stands in for the ad networks' front, InterestialAdManager (video ads and full-screen banners).
using System;

/// <summary>An ad is always ready and is shown at once, answering Showed with the network's name.</summary>
public class InterestialAdManager
{
	const string networkName = "Adad";

	static InterestialAdManager instance = new InterestialAdManager();

	public static InterestialAdManager Instance { get { return instance; } }

	public bool IsAdAvailable { get { return true; } }

	public bool IsBannerAdAvailable { get { return true; } }

	public void ShowAd(Action<AdShowResult, string> onDone)
	{
		onDone(AdShowResult.Showed, networkName);
	}

	public void ShowBanner(Action<AdShowResult, string> onDone)
	{
		onDone(AdShowResult.Showed, networkName);
	}
}
