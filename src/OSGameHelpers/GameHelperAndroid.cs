/*
 * Android variant of the platform helper that GameHelper creates on first use.
 */
namespace RalmeNex.OSGameHelpers
{
	internal class GameHelperAndroid : GameHelperPlatform
	{
		public override void OpenReviewController()
		{
		}

		public override void OpenAppSettings()
		{
		}
	}
}
