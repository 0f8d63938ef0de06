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
		message.text = mission != null ? mission.FailMessage : deadMessage;
		panel.SetActive(true);
	}

	// The respawn button.
	public void Respawn()
	{
		panel.SetActive(false);
		GameStateManager.Instance.Respawn();
	}
}
