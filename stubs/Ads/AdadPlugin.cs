// Stands in for the Adad banner-ad plugin.
/// <summary>The Adad banner network; disabling it does nothing here: no banner is shown.</summary>
public class AdadPlugin
{
	static AdadPlugin instance = new AdadPlugin();

	public static AdadPlugin Instance { get { return instance; } }

	public void DisableBannerAds()
	{
	}
}
