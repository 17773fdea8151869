/*
 * Abstract contract for the two platform actions that GameHelper forwards.
 */
namespace RalmeNex.OSGameHelpers
{
	internal abstract class GameHelperPlatform
	{
		public abstract void OpenReviewController();

		public abstract void OpenAppSettings();
	}
}
