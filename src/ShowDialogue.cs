/*
 * Shows dialogue content from an inspector string on Start, on destroy, or when an NPCPlayer
 * enters or leaves this trigger. Depending on type, message is a conversation title, a bark
 * conversation, alert text, or an Animator trigger name. Every type except Alert needs an actor
 * and does nothing without one.
 */
using dalreno;
using PixelCrushers.DialogueSystem;
using UnityEngine;

[AddComponentMenu("WL/ShowDialogue")]
public class ShowDialogue : MonoBehaviour
{
    public enum Init
    {
        OnAwake,
        OnDestroy,
        OnTriggerEnter,
        OnTriggerExit
    }

    public enum Type
    {
        Dialogue,
        Bark,
        Alert,
        Anim
    }

    public Init initialize;

    public Type type;

    public GameObject actor;

    public string message;

    private void Start()
    {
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

    private void Process()
    {
        switch (type)
        {
            case Type.Dialogue:
                StartDialogue();
                break;
            case Type.Bark:
                StartBark();
                break;
            case Type.Alert:
                ShowAlert();
                break;
            case Type.Anim:
                PlayAnim();
                break;
        }
    }

    private void StartDialogue()
    {
        if (actor != null)
        {
            // The actor is the speaker, and the player transform from QualityManager is the
            // listener.
            DialogueManager.StartConversation(message, actor.transform, QualityManager.Instance.Player);
        }
    }

    private void StartBark()
    {
        if (actor != null)
        {
            DialogueManager.Bark(message, actor.transform, QualityManager.Instance.Player);
        }
    }

    private void ShowAlert()
    {
        DialogueManager.ShowAlert(message);
    }

    private void PlayAnim()
    {
        if (actor != null)
        {
            NPC npc = actor.GetComponent<NPC>();
            if (npc != null)
            {
                // message must match a trigger parameter in the NPC's Animator.
                npc.anim.SetTrigger(message);
            }
        }
    }
}
