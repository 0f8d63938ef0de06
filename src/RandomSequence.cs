/*
 * When a conversation ends, picks one of the given sequences at random as the dialogue
 * controller's default camera sequence for later conversations.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class RandomSequence : MonoBehaviour
{
    public DialogueSystemController dialogueManager;
    public string[] sequences;

    // Use this for initialization
    void Start () {
		
	}

    void OnConversationStart(Transform actor)
    {
    }

    void OnConversationEnd(Transform actor)
    {
        // Integer Random.Range excludes its maximum, so 3 sequences give index 0, 1 or 2.
        dialogueManager.displaySettings.cameraSettings.defaultSequence = sequences[Random.Range(0, sequences.Length)];
    }
}
