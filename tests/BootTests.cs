/*
 * Runs the boot path from the title screen through loading into day one, and checks that after
 * scene 1 is reloaded the old WL.Instance reads as destroyed while WL.Instance yields the current
 * scene's object.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void TitleScreenLoadsTheGameScene()
	{
		Host.LoadScene(0);
		Host.Step();
		Type("tap PLAY");
		Assert.Contains("RETRIEVING PROGRESS", Type("screen"));
		Host.Run(3);
		Assert.Null(Object.FindObjectOfType<LoadManager>());
		Assert.NotNull(Object.FindObjectOfType<NPCPlayer>());
		Assert.Contains("DAY 1", Host.ScreenText());
		NoErrors();
	}

	[Fact]
	public void DestroyedSingletonIsFoundAgain()
	{
		StartGame();
		WL first = WL.Instance;
		Host.LoadScene(1);
		Assert.True(first == null);
		Assert.False(WL.Instance == null);
		Assert.Same(Object.FindObjectOfType<WL>(), WL.Instance);
	}
}
