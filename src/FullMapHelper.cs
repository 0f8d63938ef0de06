using UnityEngine;

/// <summary>
/// Switches the map between the HUD's minimap and the full map (menus and the game-over
/// screen). The full map's canvas is switched with Canvas.enabled, because the market hides its
/// GameObject while it is open.
/// </summary>
public class FullMapHelper : MonoBehaviour
{
	public DMM.DMMap map;
	public Canvas fullMapCanvas;

	public void FullMap()
	{
		map.fullMap = true;
		fullMapCanvas.enabled = true;
	}

	public void MiniMap()
	{
		map.fullMap = false;
		fullMapCanvas.enabled = false;
	}
}
