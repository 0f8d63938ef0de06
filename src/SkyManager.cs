/*
 * Switches between a sky dome object and a simple skybox setup, and between day and night presets.
 * In simple mode the dome is hidden, the camera clears to the skybox, and the current preset's
 * light, skybox material, ambient color and ambient intensity are applied.
 */
using UnityEngine;

[System.Serializable]
public class SkySetting
{
	public Material skyBox;
	public GameObject light;
	public float ambientIntensity;
	public Color ambientColor;
}

public class SkyManager : MonoBehaviour
{
	public GameObject skyDome;
	public SkySetting daySky;
	public SkySetting nightSky;

	private SkySetting currentSky;
	private Camera mainCamera;
	
	void Awake ()
	{
		mainCamera = Camera.main;

		currentSky = daySky;
	}
	
	public void UseSimpleSky(bool simple)
	{
		if(simple)
		{
			skyDome.SetActive(false);
			mainCamera.clearFlags = CameraClearFlags.Skybox;
			SetupSimpleSky();
		}
		else
		{
			skyDome.SetActive(true);
			// Dome mode only turns off the preset light; camera clear flags and RenderSettings
			// stay as the simple mode left them.
			currentSky.light.SetActive(false);
		}
	}

	public void IsDay(bool day)
	{
		// A change turns off the old light and reruns SetupSimpleSky, which turns on the new light
		// and rewrites RenderSettings even while the dome is showing; asking for the current state
		// does nothing.
		if(day && currentSky != daySky)
		{
			currentSky.light.SetActive(false);
			currentSky = daySky;
			SetupSimpleSky();
		}
		else if(!day && currentSky != nightSky)
		{
			currentSky.light.SetActive(false);
			currentSky = nightSky;
			SetupSimpleSky();
		}
	}

	void SetupSimpleSky()
	{
		currentSky.light.SetActive(true);
		
		RenderSettings.skybox = currentSky.skyBox;
		RenderSettings.ambientLight = currentSky.ambientColor;
		RenderSettings.ambientIntensity = currentSky.ambientIntensity;
	}
}
