/*
 * Bridges a dealer conversation to game code. While enabled, it registers Lua functions that the
 * dialogue calls to check the player, read the price and quantity, and complete a sale. Init must
 * be called with the dealer before the conversation, since every function reads it.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class WeedDialogue : dalreno.Singleton<WeedDialogue>
{
    public DealerLogic dealer;

    private bool dealSuccess;

    void OnEnable()
    {
        // Each Lua name matches its C# method, and OnDisable unregisters them all again.
        Lua.RegisterFunction("IsFirstTime",this,typeof(WeedDialogue).GetMethod("IsFirstTime"));
        Lua.RegisterFunction("AlreadyMet", this, typeof(WeedDialogue).GetMethod("AlreadyMet"));
        Lua.RegisterFunction("GotEnoughCash", this, typeof(WeedDialogue).GetMethod("GotEnoughCash"));
        Lua.RegisterFunction("GotEnoughWeed", this, typeof(WeedDialogue).GetMethod("GotEnoughWeed"));
        Lua.RegisterFunction("WeedPrice", this, typeof(WeedDialogue).GetMethod("WeedPrice"));
        Lua.RegisterFunction("WeedQuantity", this, typeof(WeedDialogue).GetMethod("WeedQuantity"));
        Lua.RegisterFunction("MakePurchase", this, typeof(WeedDialogue).GetMethod("MakePurchase"));
    }

    void OnDisable()
    {
        Lua.UnregisterFunction("IsFirstTime");
        Lua.UnregisterFunction("AlreadyMet");
        Lua.UnregisterFunction("GotEnoughCash");
        Lua.UnregisterFunction("GotEnoughWeed");
        Lua.UnregisterFunction("WeedPrice");
        Lua.UnregisterFunction("WeedQuantity");
        Lua.UnregisterFunction("MakePurchase");
    }

    public void Init(DealerLogic dealer)
    {
        dealSuccess = false;
        this.dealer = dealer;
    }

    public bool IsFirstTime()
    {
        return dealer.IsFirstTime();
    }

    public void AlreadyMet()
    {
        dealer.AlreadyMet();
    }

    public bool GotEnoughCash()
    {
        // Cash equal to the price is enough; for example, 20 cash covers a price of 20.
        return WL.Instance.Cash >= dealer.weedPrice;
    }

    public bool GotEnoughWeed()
    {
        return dealer.GotWeed();
    }

    public string WeedPrice()
    {
        // Price and quantity are returned as strings so they can be used in dialogue text.
        return dealer.weedPrice.ToString();
    }

    public string WeedQuantity()
    {
        return dealer.weedQuantity.ToString();
    }

    public void MakePurchase()
    {
        // Init resets this flag to false, so it marks a sale in the current conversation only.
        dealSuccess = true;
        dealer.SellWeed();
    }

}
