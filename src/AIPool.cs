using UnityEngine;
using PathologicalGames;
using RAIN.Core;

/// <summary>
/// Lends pooled AI rigs to NPCs that use the AI pool; NPC hands them back to aiPool on despawn.
/// </summary>
public class AIPool : dalreno.Singleton<AIPool>
{
    /// <summary>
    /// Holds one prefab pool per rig, each rig prefab named after its NPC.AIType (CustomerAI, ...).
    /// </summary>
    public SpawnPool aiPool;

    public AIRig GetAI(Transform owner, string aiName)
    {
        Transform rig = aiPool.Spawn(aiName, owner.position, owner.rotation);
        rig.SetParent(owner, true);
        return rig.GetComponent<AIRig>();
    }
}
