using UnityEngine;
using dalreno;

/// <summary>
/// Game over (the player died or a mission failed) and respawn at the nearest respawn point.
/// </summary>
public class GameStateManager : Singleton<GameStateManager>
{
	public Transform[] respawnPoints;

	[HideInInspector]
	public bool gameOver;

	public void GameOver()
	{
		if (gameOver) return;
		gameOver = true;

		UI.Instance.ShowGameoverScreen();
		FXManager.Instance.ShowDead(true);
	}

	public void Respawn()
	{
		if (!gameOver) return;
		gameOver = false;

		// A mission can fail while the player drives; the player comes back on foot.
		Manager.Instance.stoner.ExitCar();
		NPCPlayer player = Manager.Instance.stoner.PlayerNPC;
		player.ResetPlayer(NearestRespawnPoint(player.transform.position));
		Mission mission = MissionManager.Instance.currentMission;
		if (mission != null && mission.IsActive) MissionManager.Instance.ResetMission();
		GanglandManager.Instance.ClearHeat();
		FXManager.Instance.ShowDead(false);
		UI.Instance.ShowHUD();
	}

	Vector3 NearestRespawnPoint(Vector3 position)
	{
		Transform nearest = respawnPoints[0];
		foreach (Transform point in respawnPoints)
		{
			if (UT.Distance(point.position, position) < UT.Distance(nearest.position, position))
				nearest = point;
		}
		return nearest.position;
	}
}
