/*
 * Market entry for a weapon. Its stat bars scale weapon stats into small integers. Its button buys
 * the weapon with Ice or, once a gun is owned, buys one magazine of ammo with cash through
 * WeaponInventory.AddWeapon. The weapon field is the instance set by WeaponInventory on wake;
 * while it is null, no stats are shown.
 */
using UnityEngine;

public class WeaponItem : MarketItem {
	[Header("ITEM DATA")]
	public GameObject weaponPrefab;
	public Weapon weapon;
	public int ammoPrice;

	public override void SetupStatBars(MarketUI market) {

		if(weapon != null) {
			if(weapon.melee) {
                WeaponMelee w = weapon as WeaponMelee;

				// The damage bar is maxDamage / 5 rounded up, so 23 gives 5. Speed below is
				// hitsPerSecond * 2 rounded up, so 1.2 gives 3.
				market.itemStatUI[0].gameObject.SetActive(true);
				market.itemStatUI[0].Init("DAMAGE", Mathf.CeilToInt(w.maxDamage/5f));

                // The range bar is hidden for melee weapons, though it is still filled.
                market.itemStatUI[1].gameObject.SetActive(false);

				market.itemStatUI[1].Init("RANGE", Mathf.CeilToInt(w.maxRange/10f));
				

				market.itemStatUI[2].gameObject.SetActive(true);
				market.itemStatUI[2].Init("SPEED", Mathf.CeilToInt(w.hitsPerSecond*2f));
			}
            else {

                WeaponGunBase w = weapon as WeaponGunBase;

				market.itemStatUI[0].gameObject.SetActive(true);
                market.itemStatUI[0].Init("DAMAGE", Mathf.CeilToInt(w.maxDamage / 5f));

                // Range is maxRange / 10 rounded up (45 gives 5); fire rate is roundsPerSecond / 2
                // rounded up (5 gives 3).
                market.itemStatUI[1].gameObject.SetActive(true);
                market.itemStatUI[1].Init("RANGE", Mathf.CeilToInt(w.maxRange / 10f));

				market.itemStatUI[2].gameObject.SetActive(true);
				market.itemStatUI[2].Init("FIRE RATE", Mathf.CeilToInt(w.roundsPerSecond / 2f));

                // Show remaining bullets
                if(owned > 0)
                    market.title.text = this.title + " [AMMO: " + weapon.remainingBullets + "]";
            }
		}

	}

    /// <summary>
    /// An owned melee weapon gets a disabled OWNED button; an owned gun instead sells one magazine
    /// for ammoPrice in cash rather than the Ice price.
    /// </summary>
    public override void SetBuyText(BuyButton buyButton) {
        if (owned > 0) {
            if(weapon.melee) {
                buyButton.actionText.text = "OWNED";
                buyButton.required.SetActive(false);
                buyButton.price.SetActive(false);
                buyButton.button.interactable = false;
            }
            else {
                WeaponGunBase g = weapon as WeaponGunBase;
                buyButton.actionText.text = "BUY " + g.magazineCapacity + " AMMO";
                buyButton.priceText.text = ammoPrice.ToString();
                buyButton.currencyImage.sprite = buyButton.cashSprite;
            }
        }
        else {
            buyButton.actionText.text = "BUY NOW!";
        }
    }

    public override void OnClick() {
        if(owned > 0) {
            if(ammoPrice > WL.Instance.Cash) {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("error");
                UI.Instance.popupUI.Show("NOT ENOUGH CASH!", "You don't have enough cash to make this purchase. Try selling more weed or exchanging some Ice first.", "OK");
            }
            else if(weapon.remainingBullets >= ((WeaponGunBase)weapon).maxCapacity) {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("error");
                UI.Instance.popupUI.Show("AMMO FULL!", "Your ammo is at maximum carrying capacity. Come back later, after you've shot someone up!", "OK");
            }
            else {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("newTask");
                WL.Instance.Cash -= ammoPrice;
                // AddWeapon clamps the reserve: with maxCapacity 100, 95 held and a 12-round
                // magazine, the full price buys only 5 bullets.
                WeaponInventory.Instance.AddWeapon(this.weaponPrefab.name, 0, ((WeaponGunBase)weapon).magazineCapacity);
            }
        }
        else {
            if(price > WL.Instance.Ice) {
                UI.Instance.popupUI.OutOfIceMessage();
            }
            else {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("newTask");
                WL.Instance.Ice -= price;
                WeaponInventory.Instance.AddWeapon(this.weaponPrefab.name, 1, 0);
            }
        }

		base.OnClick();
	}
}
