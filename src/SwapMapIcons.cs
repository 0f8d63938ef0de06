/*
 * Replaces one map marker with another. It destroys the DMMapIcon component icon1 and activates
 * icon2's GameObject, on Start, on destroy, on use, or when an NPCPlayer enters or leaves this
 * trigger. flip swaps the two fields first, so the roles reverse.
 */
using DMM;
using UnityEngine;

[AddComponentMenu("WL/SwapMapIcons")]
public class SwapMapIcons : MonoBehaviour
{
    public enum Init
    {
        OnAwake,
        OnDestroy,
        OnTriggerEnter,
        OnTriggerExit,
        OnMessage,
        OnUse
    }

    public Init initialize;

    public DMMapIcon icon1;

    public DMMapIcon icon2;

    public bool flip;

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

    public void OnUse()
    {
        if (initialize == Init.OnUse)
        {
            Process();
        }
    }

    public void Process()
    {
        DMMapIcon ownIcon = GetComponent<DMMapIcon>();
        // The swap is stored in the fields, so it persists after the call.
        if (flip)
        {
            DMMapIcon firstIcon = icon1;
            icon1 = icon2;
            icon2 = firstIcon;
        }
        if (icon1 != null && icon2 != null)
        {
            // This removes only the component, not its GameObject. Once Unity has destroyed it,
            // icon1 compares equal to null, so later calls skip this block; with flip, the
            // destroyed icon moves into icon2 with the same result.
            Destroy(icon1);
            icon2.gameObject.SetActive(true);
        }
    }
}
