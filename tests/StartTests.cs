/*
 * A first start with no saved data must show the main menu, its top panel values and the tutorial
 * intro, without exceptions.
 */
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartShowsMainMenuWithTopPanelAndTutorialIntro()
		{
			string output = new GameRun().Run();
			Assert.Contains("component: MainMenuViewController", output);
			Assert.Contains("Coins: 10", output);
			Assert.Contains("Diamonds: 5", output);
			Assert.Contains("followersCountLabel:", output);
			Assert.Contains("screen: TutorialIntroViewController", output);
			Assert.DoesNotContain("Exception", output);
		}
	}
}
