// Stand-in for the engine's social platform namespace (UnityEngine.SocialPlatforms.Impl): imported by the game, nothing in it is used.
namespace UnityEngine.SocialPlatforms.Impl
{
	/// <summary>Placeholder so the namespace exists.</summary>
	public static class SocialPlatformsImplPlaceholder
	{
	}
}
