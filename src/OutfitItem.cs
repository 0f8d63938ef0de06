/*
 * Market entry for an outfit. It fills in the title, the buy button and the 3D preview, and on
 * click either wears an owned outfit or buys it with Ice and wears it at once. OutfitInventory
 * identifies each outfit by its texture name.
 */
using UnityEngine;

public class OutfitItem : MarketItem {
	[Header("ITEM DATA")]
	public GameObject[] accessories;
    public Texture texture;
	public GanglandManager.GangName gangName;
    MarketUI market;

    /// <summary>
    /// The texture name doubles as the outfit key passed to SetOutfit, so two items that share a
    /// texture also share an ID.
    /// </summary>
    public string ID {
        get {
            return texture.name;
        }
    }

	public override void SetupStatBars(MarketUI market) {
		base.SetupStatBars(market);
	
		market.title.text = this.title + " ATTIRE";
	}

    /// <summary>
    /// An owned item gets a button without a price, disabled if the outfit is already worn; the
    /// not-owned branch sets only the label.
    /// </summary>
    public override void SetBuyText(BuyButton buyButton) {
        if (owned > 0) {
            if(OutfitInventory.Instance.outfit == this) {
                buyButton.actionText.text = "WORN";
                buyButton.required.SetActive(false);
                buyButton.price.SetActive(false);
                buyButton.button.interactable = false;
            }
            else {
                buyButton.actionText.text = "WEAR IT";
                buyButton.required.SetActive(false);
                buyButton.price.SetActive(false);
                buyButton.button.interactable = true;
            }
        }
        else {
            buyButton.actionText.text = "BUY NOW!";
        }
    }

    public override void Setup3DPreview(MarketUI market) {
        base.Setup3DPreview(market);
        this.market = market;
        market.anchor.GetComponentInChildren<Animator>().SetTrigger("IDLE");

        OutfitPreview o = market.anchor.GetComponentInChildren<OutfitPreview>();
        if(o != null) {
            o.PreviewOutfit(this);
            o.blunt.SetActive(true);
        }
	}

    public override void OnClick() {
        if (owned > 0) {
            // Dont allow outfit switch if in Hood area
            if(Manager.Instance.stoner.transform.position.x > 100f) {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("error");
                UI.Instance.popupUI.Show("CANT CHANGE IN THE HOOD!", "Changing your outfit in the hood will blow your cover for good. Get all the way accross the bridge first!", "OK");
            }
            else {
                OutfitInventory.Instance.SetOutfit(this.ID);
                DarkTonic.MasterAudio.MasterAudio.PlaySound("newTask");
            }
        }
        else {
            // Outfits are bought with Ice: at price 50, holding 40 Ice shows the out-of-Ice popup
            // and spends nothing, while holding 60 leaves 10 and wears the outfit.
            if(price > WL.Instance.Ice) {
                UI.Instance.popupUI.OutOfIceMessage();
            }
            else {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("newTask");
                WL.Instance.Ice -= price;
                OutfitInventory.Instance.SetOutfit(this.ID);
            }
        }

		// Runs after every branch, including refusals.
		base.OnClick();
	}
}
