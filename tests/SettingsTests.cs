/*
 * Checks that progress and settings persist. Values are set through the game or directly, the game
 * runs long enough to save, and Restart reloads that save so the values can be compared.
 * OpenSettings reaches the settings page through the pause menu.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
	static void OpenSettings()
	{
		Type("key Escape");
		Host.Step();
		Type("tap SETTINGS");
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		StartGame();
		WL.Instance.Cash = 120;
		WL.Instance.Weed = 10;
		WL.Instance.Ice = 7;
		WL.Instance.Level = 3;
		Skillz.Instance.UpgradeSkillLevel(Skillz.SkillType.Capacity);
		// Running one autosave interval writes the changed values before the restart.
		Host.Run(SaveManager.Instance.autoSaveFrequency);	// the autosave
		float world = TM.Instance.TimeWorld;
		System.DateTime date = Object.FindObjectOfType<TOD_Sky>().Cycle.DateTime;
		// The world clock is past 10, so a reload that fell back to zero would fail the range
		// check below.
		Assert.True(world > 10);

		Restart();
		Assert.Equal(120, WL.Instance.Cash);
		Assert.Equal(10, WL.Instance.Weed);
		Assert.Equal(7, WL.Instance.Ice);
		Assert.Equal(3, WL.Instance.Level);
		Assert.Equal(1, Skillz.Instance.GetSkillLevel(Skillz.SkillType.Capacity));
		// Restored world time may drift up to a second from the saved value, and the sky's date up
		// to five minutes.
		Assert.InRange(TM.Instance.TimeWorld, world, world + 1);
		Assert.InRange(Object.FindObjectOfType<TOD_Sky>().Cycle.DateTime, date, date.AddMinutes(5));
		Assert.Contains("DAY 1, 12:1", Host.ScreenText());
		NoErrors();
	}

	[Fact]
	public void QualityAndSoundApplyAndPersist()
	{
		Host.LoadScene(0);	// the title screen's first launch picks tier 1 on 2 GB
		Host.Step();
		// PLAY loads the game scene; three seconds let the MEDIUM tier apply its 150 far clip
		// plane.
		Type("tap PLAY");
		Host.Run(3);
		var quality = QualityManager.Instance;
		Assert.Equal(150, Camera.main.farClipPlane);
		OpenSettings();
		Assert.Contains("MEDIUM", Host.ScreenText());
		// HIGH sets the far plane to 250 and fog to start at 80, shows the second HD prop set and
		// gives the buildings the Standard shader.
		Type("tap QUALITY");
		Assert.Contains("HIGH", Host.ScreenText());
		Assert.Equal(250, Camera.main.farClipPlane);
		Assert.Equal(80, RenderSettings.fogStartDistance);
		Assert.True(quality.propsHD2.activeSelf);
		Assert.Equal("Standard", GameObject.Find("Buildings").GetComponent<Renderer>().sharedMaterial.shader.name);
		Type("tap SOUND");
		Assert.True(MasterAudio.MixerMuted);

		// The tier and the mute both come back from the save.
		Restart();
		Assert.Equal(250, Camera.main.farClipPlane);
		Assert.True(MasterAudio.MixerMuted);
		OpenSettings();
		Assert.Contains("HIGH", Host.ScreenText());
		Type("tap QUALITY");	// wraps to the lowest tier
		Assert.Equal(100, Camera.main.farClipPlane);
		Assert.False(QualityManager.Instance.propsHD.activeSelf);
		Assert.False(QualityManager.Instance.flare.enabled);
		Assert.Equal("Mobile/Diffuse", GameObject.Find("Buildings").GetComponent<Renderer>().sharedMaterial.shader.name);
		NoErrors();
	}

	[Fact]
	public void AdsStayOnAndOfferTheStoreUntilPaid()
	{
		StartGame();
		OpenSettings();
		Type("tap ADS");
		// Without the "Dude" key the toggle leaves Value at 0 and shows the popup, whose first
		// button opens page 2.
		Assert.Equal(0, GameSettings.Instance.GetSetting(Setting.Type.Ads).Value);
		Assert.Contains("GET SOME ICE!", Host.ScreenText());
		Type("tap PopupButton1");
		Assert.Equal(2, UI.Instance.mainUI.currentPageNo);

		// Once the key is set, page 4 brings the ADS button back, and the toggle now sets Value to
		// 1.
		ASS.Instance.SetInt("Dude", 1);
		UI.Instance.mainUI.ShowPage(4);
		Type("tap ADS");
		Assert.Equal(1, GameSettings.Instance.GetSetting(Setting.Type.Ads).Value);
		Assert.DoesNotContain("GET SOME ICE!", Host.ScreenText());
		NoErrors();
	}
}
