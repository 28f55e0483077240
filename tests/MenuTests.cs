using Xunit;

public class MenuTests
{
	[Fact]
	public void StartShowsTheMainMenuWithTheSaveFilesLoaded()
	{
		Play play = Play.Run("wait 480");
		Assert.Contains("level mainScene", play.Last);
		Assert.Contains("MainMenuTitle: The Young Mage", play.Last);
		Assert.Contains("Play: Play", play.Last);
		Assert.DoesNotContain("Challenge: Challenge", play.Last);
	}
}
