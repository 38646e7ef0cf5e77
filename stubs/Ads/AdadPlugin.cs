// Stands in for the Adad banner-ad plugin.
/// <summary>The Adad banner network; disabling it only records that banners are off.</summary>
public class AdadPlugin
{
	static AdadPlugin instance = new AdadPlugin();

	public static AdadPlugin Instance { get { return instance; } }

	public bool BannerAdsDisabled { get; private set; }

	public void DisableBannerAds()
	{
		BannerAdsDisabled = true;
	}
}
