/*
 * Writes one gang name into settings.ownGangName of each listed NPC. It does this on Start, on
 * destroy, or when an NPCPlayer enters or leaves this trigger, as chosen by initialize. OnMessage
 * starts nothing here, and Process is public for direct calls.
 */
using UnityEngine;

[AddComponentMenu("WL/SetGangNPC")]
public class SetGang : MonoBehaviour
{
    public enum Init
    {
        OnAwake,
        OnDestroy,
        OnTriggerEnter,
        OnTriggerExit,
        OnMessage
    }

    public GanglandManager.GangName gangName;

    public Init initialize;

    public NPC[] npcs;

    private void Start()
    {
        // The OnAwake choice runs in Start, after every object's Awake.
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
        foreach (NPC npc in npcs)
        {
            npc.settings.ownGangName = gangName;
        }
    }
}
