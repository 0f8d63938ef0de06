/*
 * Crew entry for the market: it shows the hired NPC's combat, health and speed as bars and, on
 * click, hires the member for ice when the player can afford it.
 */
using UnityEngine;

public class CrewItem : MarketItem
{
    [Header("ITEM DATA")]
    public GameObject crewPrefab;
    public NPCHired npc;
    public float followDistance;

    public override void SetupStatBars(MarketUI market)
    {
        // Stats are read from the hired NPC's settings, so the bars are only updated once an NPC
        // exists.
        if (npc != null)
        {
            market.itemStatUI[0].gameObject.SetActive(true);
            market.itemStatUI[0].Init("DAMAGE", Mathf.CeilToInt(npc.settings.combat / 10));

            market.itemStatUI[1].gameObject.SetActive(true);
            // Health is offset by 50 before scaling, so a health of 100 shows as 5.
            market.itemStatUI[1].Init("HEALTH", Mathf.CeilToInt((npc.settings.health - 50) / 10));

            market.itemStatUI[2].gameObject.SetActive(true);
            market.itemStatUI[2].Init("SPEED", Mathf.CeilToInt(npc.settings.speed * 8));
        }
    }


    public override void SetBuyText(BuyButton buyButton)
    {
        if (owned > 0)
        {
            buyButton.actionText.text = "HIRED";
            buyButton.required.SetActive(false);
            buyButton.price.SetActive(false);
            buyButton.button.interactable = false;
        }
        else
        {
            buyButton.actionText.text = "HIRE NOW!";
        }
    }

    /// <summary>
    /// Owned items only refresh. When price exceeds WL.Instance.Ice, the out-of-ice popup shows;
    /// otherwise the ice is deducted and the hire starts. HireCrew sets owned to 1 before its first
    /// yield when the prefab has an NPCHired, so the refresh in base.OnClick already shows HIRED.
    /// </summary>
    public override void OnClick()
    {
        if (owned > 0)
        {
        }
        else if (price > WL.Instance.Ice)
        {
            UI.Instance.popupUI.OutOfIceMessage();
        }
        else
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("newTask");
            WL.Instance.Ice -= price;
            CrewInventory.Instance.HireCrew(this);
        }
        base.OnClick();
    }
}
