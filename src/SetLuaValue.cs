/*
 * Sets one Dialogue System Lua variable from an inspector string, parsed to the chosen type. It
 * runs on Start, on destroy, or when an NPCPlayer enters or leaves this trigger.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

[AddComponentMenu("WL/SetLuaValue")]
public class SetLuaValue : MonoBehaviour
{
    public enum Type
    {
        Int,
        Double,
        String,
        Bool
    }

    public enum Init
    {
        OnAwake,
        OnDestroy,
        OnTriggerEnter,
        OnTriggerExit,
        OnMessage
    }

    public Init initialize;

    public Type type;

    public string variable;

    public string value;

    public bool increment = true;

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
            case Type.Int:
                // int.Parse and double.Parse throw FormatException on text that is not a number.
                // double.Parse uses the current culture's decimal separator, so "1.5" and "1,5"
                // can read differently.
                DialogueLua.SetVariable(variable, int.Parse(value));
                break;
            case Type.Double:
                DialogueLua.SetVariable(variable, double.Parse(value));
                break;
            case Type.String:
                DialogueLua.SetVariable(variable, value);
                break;
            case Type.Bool:
                // bool.Parse accepts only "true" or "false", case-insensitively.
                DialogueLua.SetVariable(variable, bool.Parse(value));
                break;
        }
    }
}
