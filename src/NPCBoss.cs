/*
 * Boss gangster that the dialogue system drives: dialog events forward use actions and record the
 * boss name for missions, and GoTo sends the AI to a destination.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using dalreno;

public class NPCBoss : NPCGangster
{
    [HideInInspector]
    public Transform destination;

    [HideInInspector]
    public GameObject dependant;

    public override void Awake()
    {
        base.Awake();
    }

    #region dialog events
    public void OnUseQuest()
    {
        BroadcastMessage("OnUse", Manager.Instance.stoner.transform, SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    public void GoTo(Vector3 destination, GameObject dependant)
    {
        ShowMapIcon(true, true);
        // Writes the destination and the dependant object into AI working memory and shows the
        // icon even when off the map.
        aiRig.AI.WorkingMemory.SetItem<Vector3>("destination", destination);
        aiRig.AI.WorkingMemory.SetItem<GameObject>("dependant", dependant);
    }

    public void OnConversationStart(Transform actor)
    {
        MissionManager.Instance.bossName = usable.GetName();
    }
}
