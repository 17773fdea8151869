// Stand-in switch shared by the ad network stand-ins (Unity Ads, Audience Network, AdMob): no ad is ready unless a test says so.
public static class AdsStandIn
{
	/// <summary>
	/// Test-only switch: when a test sets it, every network loads, is ready and plays its ads to
	/// the end. Nothing in the game or host sets it; by default no ad is ready and a show fails.
	/// </summary>
	public static bool ReadyAndFinished;

	internal const string NoFill = "No fill";
}
