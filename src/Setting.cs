using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the settings page. The value is kept in PlayerPrefs under "Setting_" + type and
/// read when asked, so a value written elsewhere (LoadManager's first-launch quality) is seen.
/// </summary>
[System.Serializable]
public class Setting
{
	public enum Type { Quality, Sound, Music, InvertAim, AutoAimCam, Ads }

	public Type settingType;
	public string[] states;         // one label per state; the toggle cycles through them
	public Text label;              // shows the label of the current state

	public int Value
	{
		get
		{
			int value = Get(settingType);
			ShowLabel(value);
			return value;
		}
		set
		{
			PlayerPrefs.SetInt("Setting_" + settingType, value);
			ShowLabel(value);
		}
	}

	/// <summary>
	/// The saved value of a setting; Sound and Music are on (1) until turned off, the rest 0.
	/// </summary>
	public static int Get(Type type)
	{
		return PlayerPrefs.GetInt("Setting_" + type, type == Type.Sound || type == Type.Music ? 1 : 0);
	}

	void ShowLabel(int value)
	{
		if (label != null && value >= 0 && value < states.Length)
			label.text = states[value];
	}
}
