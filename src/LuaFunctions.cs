using UnityEngine;

/// <summary>
/// Game state for dialogue scripts. Lives on the Dialogue Manager object, which receives
/// OnConversationEnd for every conversation.
/// </summary>
public class LuaFunctions : dalreno.Singleton<LuaFunctions>
{
    /// <summary>
    /// True while a customer deal conversation runs (set by CustomerLogic.OnUse).
    /// </summary>
    public bool deal;

    void OnConversationEnd(Transform actor)
    {
        deal = false;
    }
}
