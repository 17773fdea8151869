// Stand-in for Google Play Games basic API namespace (GooglePlayGames.BasicApi): imported by the game, nothing in it is used.
namespace GooglePlayGames.BasicApi
{
	/// <summary>Placeholder so the namespace exists.</summary>
	public static class BasicApiPlaceholder
	{
	}
}
