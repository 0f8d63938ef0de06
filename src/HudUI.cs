using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD (touch controls, attack, weapon, exit car and camera buttons, the shared
/// action button). The scene wires the buttons to the player's controls.
/// </summary>
public class HudUI : MonoBehaviour
{
	public GameObject hud;
	public Button actionButton;     // shared with the usable prompts (UsableUI)
	public GameObject walkControls; // attack and weapon buttons
	public GameObject carControls;  // pedals and the exit button

	public void Show(bool show)
	{
		hud.SetActive(show);
	}

	public void ShowCarControls(bool driving)
	{
		walkControls.SetActive(!driving);
		carControls.SetActive(driving);
	}
}
