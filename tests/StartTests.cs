/*
 * A first Start shows the tutorial; once it is finished, a second Start opens the menu with the
 * added coins kept.
 */
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstStartShowsTutorialThenLaterStartShowsMenuWithSavedCoins()
	{
		Start();
		Assert.Equal("TutorialScreen", TopScreen());

		GameController.Controller.UserFinishTutorial();
		PlayerInfoController.Controller.AddCoins(250);
		Start();

		Assert.Equal("MainScreen", TopScreen());
		Assert.Contains("coinsValue: 0250", Do("screen"));
	}
}
