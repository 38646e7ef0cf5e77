// Stands in for the ad SDK's AdShowResult (how an ad showing ended).
public enum AdShowResult
{
	Failed,
	Showed,
	Installed
}
