using UnityEngine;
using UnityEngine.UI;

// Save, settings page, quality tiers, time of day, audio: the settings page of the main menu, the tiers'
// shaders and the objects whose shader follows the tier. (The look pad's TouchpadInverter is added in
// BuildMenus, after the combat part has made the pad.)
public static partial class Scenes
{
	static partial void BuildSettings()
	{
		// The settings page: one row a setting, the button shows the state and cycles it.
		Transform page = mainUI.pages[4].transform;
		Label("SettingsTitle", page, "SETTINGS", 300);
		float y = 200;
		foreach (var s in GameSettings.Instance.settings)
		{
			Setting.Type type = s.settingType;
			string name = type.ToString().ToUpperInvariant();
			Label(name + " Label", page, name, y, -150);
			s.label = Btn(name, page, "", () => GameSettings.Instance.ToggleSetting(type), y, 150).GetComponentInChildren<Text>(true);
			_ = s.Value;	// shows the saved state
			y -= 60;
		}
		Btn("BACK", page, "BACK", () => mainUI.ShowPage(0), y - 40);
		Btn("SETTINGS", mainUI.pages[0].transform, "SETTINGS", () => mainUI.ShowPage(4), 0, -100);

		// Each tier swaps the shader of the city's ShaderSwitcher objects.
		var quality = Object.FindObjectOfType<QualityManager>();
		string[] shaders = { "Mobile/Diffuse", "Legacy Shaders/Diffuse", "Standard" };
		for (int i = 0; i < quality.qualitySettings.Length; i++)
			quality.qualitySettings[i].objectShader = Shader.Find(shaders[i]);
		var buildings = Obj("Buildings");
		Add<MeshRenderer>(buildings).sharedMaterial = new Material(Shader.Find("Standard")) { name = "Buildings" };
		Add<ShaderSwitcher>(buildings).ignoreChildren = true;
	}
}
