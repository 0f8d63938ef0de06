using UnityEngine;
using PixelCrushers.DialogueSystem;

/// <summary>
/// The customer side of the "Game/Deal" conversation. InitDeal works out what the customer wants
/// and pays; the conversation reads it and closes the sale through the Lua functions below.
/// Unit price: the area's maxPrice, less up to maxPricePercent for the youngest customers (none
/// at the oldest age), plus the Hustle skill value in percent. Quantity: the area's
/// marketQuantity plus one gram per trust point up to double, doubled again for specials; the
/// player sells what he has of it.
/// </summary>
public class DealDialogue : dalreno.Singleton<DealDialogue>
{
    public CustomerLogic customer;

    int wanted;
    float unitPrice;

    void OnEnable()
    {
        Lua.RegisterFunction("HasWeed", this, typeof(DealDialogue).GetMethod("HasWeed"));
        Lua.RegisterFunction("DealQuantity", this, typeof(DealDialogue).GetMethod("DealQuantity"));
        Lua.RegisterFunction("DealPrice", this, typeof(DealDialogue).GetMethod("DealPrice"));
        Lua.RegisterFunction("MakeDeal", this, typeof(DealDialogue).GetMethod("MakeDeal"));
    }

    void OnDisable()
    {
        Lua.UnregisterFunction("HasWeed");
        Lua.UnregisterFunction("DealQuantity");
        Lua.UnregisterFunction("DealPrice");
        Lua.UnregisterFunction("MakeDeal");
    }

    public void InitDeal(CustomerLogic customer)
    {
        this.customer = customer;
        CustomerArea area = customer.area;
        CustomerInfo info = customer.info;

        wanted = area.marketQuantity + Mathf.Min(info.npcTrust, area.marketQuantity);
        if (info.isSpecial)
        {
            wanted *= 2;
        }

        float youth = 1f - Mathf.Clamp01((info.npcAge - 21f) / Mathf.Max(1f, customer.npc.maxAge - 21f));
        float percent = 100f - area.maxPricePercent * youth + Skillz.Instance.GetSkillValue(Skillz.SkillType.Hustle);
        unitPrice = area.maxPrice * percent / 100f;
    }

    int Quantity
    {
        get { return Mathf.Min(wanted, WL.Instance.Weed); }
    }

    int Price
    {
        get { return Mathf.CeilToInt(Quantity * unitPrice); }
    }

    public bool HasWeed()
    {
        return Quantity > 0;
    }

    // Strings, for use in the conversation's text.
    public string DealQuantity()
    {
        return Quantity.ToString();
    }

    public string DealPrice()
    {
        return Price.ToString();
    }

    public void MakeDeal()
    {
        int quantity = Quantity;
        if (quantity < 1)
        {
            return;
        }
        int price = Price;
        WL.Instance.Weed -= quantity;
        WL.Instance.Cash += price;

        CustomerInfo info = customer.info;
        info.npcTrust += Mathf.CeilToInt(customer.area.trustMagnifier);
        info.lastDeal = TM.Instance.TimeWorld;
        customer.npc.usable.SetName(info.npcName, true);

        AddTo("WeedSold", quantity);
        AddTo("CashMade", price);
        AddTo("CustomersServed", 1);
        if (info.isSpecial)
        {
            AddTo("SpecialServed", 1);
        }
    }

    void AddTo(string variable, int amount)
    {
        DialogueLua.SetVariable(variable, DialogueLua.GetVariable(variable).AsInt + amount);
    }
}
