using UnityEngine;

namespace RalmeNex.GameResources
{
	/// <summary>
	/// Adds up the weight of assets let go; past the threshold unused assets are unloaded and the
	/// count starts again.
	/// </summary>
	public static class ResourceUnloader
	{
		private const int UnloadThreshold = 50;

		private static int releasedWeight;

		public static void RegisterAssetUnload(int weight)
		{
			releasedWeight += weight;
			if (releasedWeight >= UnloadThreshold)
			{
				releasedWeight = 0;
				Resources.UnloadUnusedAssets();
			}
		}
	}
}
