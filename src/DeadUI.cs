using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game-over screen: the failed mission's message (or a plain one) and a respawn button.
/// </summary>
public class DeadUI : MonoBehaviour
{
	public GameObject panel;
	public Text message;
	public string deadMessage = "You got wasted!";

	public void Show()
	{
		Mission mission = MissionManager.Instance.currentMission;
		// A mission that succeeded stays current until the next one starts; only a running one failed.
		message.text = mission != null && mission.IsActive ? mission.FailMessage : deadMessage;
		panel.SetActive(true);
	}

	// The respawn button.
	public void Respawn()
	{
		panel.SetActive(false);
		GameStateManager.Instance.Respawn();
	}
}
