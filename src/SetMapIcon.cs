using DMM;
using UnityEngine;

/// <summary>
/// Copies the display settings of the DMMapIcon on this GameObject onto targetMapIcon. With flip
/// set, the copy runs the other way.
/// </summary>
[AddComponentMenu("WL/SetMapIcon")]
public class SetMapIcon : MonoBehaviour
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

    public DMMapIcon targetMapIcon;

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
        print("fucking shit ");
        if (initialize == Init.OnUse)
        {
            Process();
        }
    }

    public void Process()
    {
        DMMapIcon sourceIcon = GetComponent<DMMapIcon>();
        if (flip)
        {
            // The swap writes to the targetMapIcon field itself, not only to a local. The original
            // target is kept in sourceIcon and put back after the copy.
            DMMapIcon previousTarget = targetMapIcon;
            targetMapIcon = sourceIcon;
            sourceIcon = previousTarget;
        }
        // Nothing is copied when either icon is missing. The enabled state is copied too, so a
        // disabled source also disables the target.
        if (sourceIcon != null && targetMapIcon != null)
        {
            targetMapIcon.enabled = sourceIcon.enabled;
            targetMapIcon.directionIcon = sourceIcon.directionIcon;
            targetMapIcon.icon = sourceIcon.icon;
            targetMapIcon.iconName = sourceIcon.iconName;
            targetMapIcon.rotate = sourceIcon.rotate;
            targetMapIcon.rotateWithMap = sourceIcon.rotateWithMap;
            targetMapIcon.scaleWithZoom = sourceIcon.scaleWithZoom;
            targetMapIcon.tint = sourceIcon.tint;
            targetMapIcon.useDirectionIndicator = sourceIcon.useDirectionIndicator;
            targetMapIcon.visibleOffMap = sourceIcon.visibleOffMap;
            targetMapIcon.visibleOnDisable = sourceIcon.visibleOnDisable;
            targetMapIcon.visibleOnFullMap = sourceIcon.visibleOnFullMap;
        }
        if (flip) targetMapIcon = sourceIcon;
    }
}
