using UnityEngine;
using PixelCrushers.DialogueSystem;

/// <summary>
/// What an NPCDealer sells. Using the dealer (its Usable's OnUse) hands it to WeedDialogue and
/// starts its conversation, whose Lua calls end up here.
/// </summary>
public class DealerLogic : MonoBehaviour
{
    public string conversation = "Game/Dealer";
    public int dealLevel;
    public int weedPrice = 100;
    public int weedQuantity = 10;
    /// <summary>
    /// Grams the dealer has this session; each sale takes weedQuantity.
    /// </summary>
    public int weedStock = 100;

    // Met dealers are remembered by name across sessions.
    string MetKey
    {
        get { return "DealerMet_" + name; }
    }

    void OnUse(Transform actor)
    {
        WeedDialogue.Instance.Init(this);
        DialogueManager.StartConversation(conversation, actor, transform);
    }

    public bool IsFirstTime()
    {
        return ASS.Instance.GetInt(MetKey, 0) == 0;
    }

    public void AlreadyMet()
    {
        ASS.Instance.SetInt(MetKey, 1);
    }

    public bool GotWeed()
    {
        return weedStock >= weedQuantity;
    }

    /// <summary>
    /// The weed goes through WL, so more than the player can carry is cut with an alert.
    /// </summary>
    public void SellWeed()
    {
        WL wl = WL.Instance;
        if (wl.Cash < weedPrice || !GotWeed())
        {
            return;
        }
        wl.Cash -= weedPrice;
        wl.Weed += weedQuantity;
        weedStock -= weedQuantity;
    }
}
