/*
 * Static entry point for platform actions. It creates a GameHelperAndroid on first use and
 * forwards each call to that single instance.
 */
namespace RalmeNex.OSGameHelpers
{
	public class GameHelper
	{
		private static GameHelperPlatform impl;

		private static GameHelperPlatform Impl
		{
			get
			{
				if(GameHelper.impl==null)
				{
					GameHelper.impl=new GameHelperAndroid();
				}
				return GameHelper.impl;
			}
		}

		public static void OpenReviewController()
		{
			GameHelper.Impl.OpenReviewController();
		}

		public static void OpenAppSettings()
		{
			GameHelper.Impl.OpenAppSettings();
		}
	}
}
