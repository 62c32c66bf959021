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

	[Fact]
	public void HostAnswersACommandItCannotReadWithItsList()
	{
		Engine.Reset();
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter output = new System.IO.StringWriter();
		System.Console.SetIn(new System.IO.StringReader("tap 100\nwait soon\nframes 1\nquit\n"));
		System.Console.SetOut(output);
		int code = Host.Main(new[] { "--prefs", System.IO.Path.GetTempFileName() });
		System.Console.SetOut(console);
		Assert.Equal(0, code);
		Assert.Equal(2, output.ToString().Split("? commands:").Length - 1);
	}
}
