/*
 * Returns a pooled NPC to its spawn pool once it is beyond the quality setting's NPC distance plus
 * 10. The check runs once a second from spawn until despawn; ResumeDespawn and CancelDespawn let
 * other code pause it.
 */
using UnityEngine;
using PathologicalGames;
using dalreno;

public class NPCDespawn : MonoBehaviour
{
    private float disableDistance;
    private Transform player;

    private SpawnPool spawnPool;

    // Use this for initialization
    void Start()
    {
        player = QualityManager.Instance.Player;
        disableDistance = QualityManager.Instance.CurrentQuality.npcDistance + 10;

    }

    public void ResumeDespawn()
    {
        InvokeRepeating("CheckDistance", 0, 1);
    }

    public void CancelDespawn()
    {
        CancelInvoke("CheckDistance");
    }

    void OnSpawned(PathologicalGames.SpawnPool pool)
    {
        spawnPool = pool;
        InvokeRepeating("CheckDistance", 0, 1);
    }

    void OnDespawned()
    {
        CancelInvoke("CheckDistance");
    }

    void CheckDistance()
    {
        if (player == null)
        {
            return;
        }

        if (gameObject == null)
        {
            CancelInvoke("CheckDistance");
            return;
        }

        // With npcDistance 100, the NPC is despawned once it is more than 110 units from the
        // player.
        bool isWithin = Vector3.Distance(transform.position, player.position) <= QualityManager.Instance.CurrentQuality.npcDistance + 10;
        if (!isWithin)
        {
            spawnPool.Despawn(transform);
        }
    }
}
