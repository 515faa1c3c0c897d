/*
 * Runs the Player for six seconds from its start and checks the login screen's version text, plus
 * a non-empty loading-hero name and tip.
 */
using Xunit;

public class PlayerStartTests
{
	[Fact]
	public void StartShowsTheLoginScreenWithVersionLoadingHeroAndTip()
	{
		PlayerSession session = new PlayerSession();
		session.Run("wait 6", "show");
		string screen = session.LastScreen();
		Assert.Contains("scene: SceneLogin", screen);
		Assert.Contains("mVersionText = \"Ver.1.0.0\"", screen);
		Assert.Matches("mLoadCharNameText = \"[^\"]+\"", screen);
		Assert.Matches("mLoadTipText = \"[^\"]+\"", screen);
	}
}
