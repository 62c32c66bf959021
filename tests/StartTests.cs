using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootReachesTheMainMenuWithItsMusic()
	{
		Play.Boot();

		Assert.Equal("MainMenu", Application.loadedLevelName);
		string screen = Play.Screen();
		Assert.Contains("sprite MainMenu atlas (0, 0) at (-256, 0, 1536x768)", screen);
		Assert.Contains("sound Music/menu (loop)", screen);
		Assert.NotNull(GameManager.instance.Scores);
	}
}
