/*
 * Makes one NPCGangster and/or an array of them follow a target with a given follow type and
 * distance. It runs on Start, on destroy, or when an NPCPlayer enters or leaves this trigger.
 */
using UnityEngine;

[AddComponentMenu("WL/SetTargetNPC")]
public class SetTargetNPC : MonoBehaviour
{
    public enum Init
    {
        OnAwake,
        OnDestroy,
        OnTriggerEnter,
        OnTriggerExit,
        OnMessage
    }

    public Init initialize;

    public NPCGangster.FollowType type;

    public NPCGangster npc;

    public NPCGangster[] npcs;

    public string targetName;

    public GameObject target;

    public float followDistance;

    private void Start()
    {
        // When no target is assigned, it is looked up by name.
        if (target == null)
        {
            target = GameObject.Find(targetName);
        }
        if (initialize == Init.OnAwake)
        {
            Process();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (initialize == Init.OnTriggerEnter && other.GetComponent<NPCPlayer>() != null)
        {
            Process();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (initialize == Init.OnTriggerExit && other.GetComponent<NPCPlayer>() != null)
        {
            Process();
        }
    }

    private void OnDestroy()
    {
        if (initialize == Init.OnDestroy)
        {
            Process();
        }
    }

    public void Process()
    {
        // Looked up again here in case the Start lookup found nothing. GameObject.Find sees only
        // active objects and returns null if none match.
        if (target == null)
        {
            target = GameObject.Find(targetName);
        }
        // The single npc is optional, while the array is iterated without a null check.
        if (npc != null)
        {
            npc.FollowLeader(type, target, followDistance);
        }
        foreach (NPCGangster gangster in npcs)
        {
            gangster.FollowLeader(type, target, followDistance);
        }
    }
}
