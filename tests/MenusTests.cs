/*
 * Checks the pause menu, the damage lens, the guide, place discovery, the arcade's outside calls
 * and the full map. Each test types host commands, then reads Time.timeScale, the audio state, FX
 * components or the screen text.
 */
using System.IO;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class MenusTests : GameTest
{
	[Fact]
	public void PauseFreezesAndResumeRestores()
	{
		StartGame();
		Type("key Escape");
		// The extra frame lets the pause menu open before its state is read.
		Host.Step();
		Assert.Equal(0, Time.timeScale);
		Assert.True(MasterAudio.IsBusPaused("SFX"));
		Assert.Equal("Mute", Manager.Instance.sfx.audioMixer.currentSnapshot.name);
		Assert.Equal("Menu", MasterAudio.OnlyPlaylistController.PlaylistName);
		Assert.True(PlayerPrefs.HasKey("timeWorld"));	// saved
		Assert.Contains("PAUSED", Host.ScreenText());

		Type("tap RESUME");
		Host.Run(0.5f);
		// Time ramps back over one real second instead of jumping, so halfway through it sits
		// between 0.2 and 0.8.
		Assert.InRange(Time.timeScale, 0.2f, 0.8f);	// ramps over a real second
		Host.Run(0.6f);
		Assert.Equal(1, Time.timeScale);
		Assert.False(MasterAudio.IsBusPaused("SFX"));
		Assert.Equal("UnMute", Manager.Instance.sfx.audioMixer.currentSnapshot.name);
		Assert.Equal("Game", MasterAudio.OnlyPlaylistController.PlaylistName);
		Assert.DoesNotContain("PAUSED", Host.ScreenText());

		// With the sound off, resuming keeps the mixer muted; the app going to the background pauses too.
		Type("pause");
		Assert.Equal(0, Time.timeScale);
		// SOUND switches the sound off before resuming, which is why the Mute snapshot stays after
		// the ramp.
		Type("tap SETTINGS", "tap SOUND", "tap BACK", "tap RESUME");
		Host.Run(1.1f);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Mute", Manager.Instance.sfx.audioMixer.currentSnapshot.name);
		NoErrors();
	}

	[Fact]
	public void DamageFlashesTheLensOnlyAboveTheLowestTier()
	{
		StartGame();
		var fx = FXManager.Instance;
		var player = Object.FindObjectOfType<NPCPlayer>();
		// Tier 0 is the lowest, where a hit must not flash the lens.
		Assert.Equal(0, QualityManager.Instance.CurrentQuality.qualityLevel);
		player.Health -= 5;
		Assert.False(fx.fxLens.enabled);

		// The toggle raises the tier, and the same 5-point hit now flashes the lens.
		GameSettings.Instance.ToggleSetting(Setting.Type.Quality);
		player.Health -= 5;
		Assert.True(fx.fxLens.enabled);
		Host.Run(1);
		Assert.False(fx.fxLens.enabled);	// the flash is over

		player.Health = 5;	// circle vision under 10 health
		Host.Run(1);
		Assert.True(fx.fxLens.enabled);
		player.Health = 50;
		// No frame runs here: health above the threshold turns the lens off at once.
		Assert.False(fx.fxLens.enabled);
		NoErrors();
	}

	[Fact]
	public void GuideOpensOnThePageBoundToTheMenuPage()
	{
		StartGame();
		Type("key Escape");
		Host.Step();
		Type("tap GUIDE");
		Assert.Contains("Gangsta 101", Host.ScreenText());	// the pause page has no topic
		Type("tap CLOSE", "tap SETTINGS", "tap HELP");
		string screen = Host.ScreenText();
		// Stripping \r makes the prefix match whatever line ending ScreenText uses.
		Assert.StartsWith("BACK\nSETTINGS\nCLOSE", screen.Replace("\r", ""));
		Assert.Contains("Lower the quality", screen);
		Type("tap GuideBack", "tap GuideButton(Clone)");
		Assert.Contains("Walk up to a customer", Host.ScreenText());
		NoErrors();
	}

	[Fact]
	public void PlaceIsDiscoveredOnceAndStaysDiscovered()
	{
		StartGame();
		var harbor = GameObject.Find("Harbor");
		Assert.False(harbor.GetComponent<DMM.DMMapIcon>().enabled);
		Type("move Stoner 38 0 38");
		Host.Run(0.2f);
		Assert.True(harbor.GetComponent<DMM.DMMapIcon>().enabled);
		Assert.Contains("Discovered The Harbor!", Host.ScreenText());
		Assert.Contains("The Harbor", Host.ScreenText());	// the usable prompt
		// Waiting clears the banner, so the DoesNotContain below shows that a second visit
		// announces nothing.
		Host.Run(3.5f);
		Type("move Stoner 0 0 0");
		Host.Run(0.2f);
		Type("move Stoner 38 0 38");
		Host.Run(0.2f);
		Assert.DoesNotContain("Discovered", Host.ScreenText());

		Restart();
		// Harbor's discovery came back from the save, while the never-visited Arcade stays
		// undiscovered.
		Assert.True(GameObject.Find("Harbor").GetComponent<DMM.DMMapIcon>().enabled);
		Assert.False(GameObject.Find("Arcade").GetComponent<DMM.DMMapIcon>().enabled);
		Type("move Stoner 38 0 38");
		Host.Run(0.2f);
		Assert.DoesNotContain("Discovered", Host.ScreenText());
		NoErrors();
	}

	[Fact]
	public void ArcadeOpensTheStoreLinkShareSendsThePhotoStoreGoesBackMapDrags()
	{
		StartGame();
		var stdout = System.Console.Out;
		var printed = new StringWriter();
		// The game's platform calls are printed, so the console is captured; finally restores it
		// even if an assertion throws.
		System.Console.SetOut(printed);
		try
		{
			Type("move Stoner -20 0 -30");
			Host.Run(1);
			Type("tap USE", "tap PLAY");	// the phone lacks the sister app: its store page opens
			Assert.Contains("OpenURL: market://details?id=com.example.weedfarm", printed.ToString());
			Type("tap PHOTO", "tap SHARE");
			Host.Run(0.5f);
		}
		finally { System.Console.SetOut(stdout); }
		// The shared photo is written under the per-test persistent data path that GameTest sets.
		Assert.Contains("Uri.parse(file://" + Path.Combine(Application.persistentDataPath, "WeedLifeScreen.png") + ")", printed.ToString());
		Assert.Contains("setType(image/png)", printed.ToString());

		Type("key Escape");
		Host.Step();
		Type("tap STORE");
		Assert.DoesNotContain("PAUSED", Host.ScreenText());
		Type("tap BACK");
		Assert.Contains("PAUSED", Host.ScreenText());
		Type("drag FullMap 120 340");
		// Dragging the full map moves the map camera to the drag's coordinates.
		Assert.Equal(new Vector3(120, 340, 0), GameObject.Find("MapCamera").transform.position);
		NoErrors();
	}
}
