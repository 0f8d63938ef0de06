/*
 * Market entry for a skill upgrade. SetupStatBars reads the current and unlocked levels from
 * Skillz and prices the next level. SetBuyText and OnClick reuse those cached values, so
 * SetupStatBars must run first. The preview toggles a phone or briefcase prop by skill type,
 * retrying once if the preview model isn't there yet.
 */
using UnityEngine;

public class SkillItem : MarketItem {
	[Header("ITEM DATA")]
	public Skillz.SkillType skill;
    int unlockedLevel;
    int upgradedLevel;
    int upgradeCost;

    MarketUI market = null;

	public override void SetupStatBars(MarketUI market) {
        unlockedLevel = Skillz.Instance.GetUnlockedLevel(this);
        upgradedLevel = Skillz.Instance.GetSkillLevel(skill);

        // The cost grows with the level: price 20 at level 2 makes the next upgrade cost 60.
        upgradeCost = (upgradedLevel + 1) * price;

        market.itemStatUI[0].gameObject.SetActive(true);
        // Only the first stat bar is used; it shows the current level against the unlocked level.
        market.itemStatUI[0].Init(this.title, upgradedLevel, unlockedLevel);

        market.itemStatUI[1].gameObject.SetActive(false);
        market.itemStatUI[2].gameObject.SetActive(false);
    }

    public override void Setup3DPreview(MarketUI market) {
        base.Setup3DPreview(market);

        this.market = market;

        market.anchor.GetComponentInChildren<Animator>().SetTrigger(this.title);

        OutfitPreview o = market.anchor.GetComponentInChildren<OutfitPreview>();
        if (o != null) {
            if(skill == Skillz.SkillType.Hustle) {
                o.phone.SetActive(true);
            }
            else {
                o.phone.SetActive(false);
            }

            if(skill == Skillz.SkillType.Capacity) {
                o.briefcase.SetActive(true);
            }
            else {
                o.briefcase.SetActive(false);
            }
        }
        else {
            // LeanTween's estimated time lets the retry run even when the time scale is zero;
            // GetPreview itself does not retry again.
            LeanTween.delayedCall(0.01f, GetPreview).setUseEstimatedTime(true);
        }
    }

    void GetPreview() {
        OutfitPreview o = market.anchor.GetComponentInChildren<OutfitPreview>();
        if (o != null) {
            if (skill == Skillz.SkillType.Hustle) {
                o.phone.SetActive(true);
            }
            else {
                o.phone.SetActive(false);
            }

            if (skill == Skillz.SkillType.Capacity) {
                o.briefcase.SetActive(true);
            }
            else {
                o.briefcase.SetActive(false);
            }
        }
    }

    public override void SetBuyText(BuyButton buyButton) {
        buyButton.actionText.text = "UPGRADE NOW!";
        buyButton.priceText.text = upgradeCost.ToString();
    }

    public override void OnClick() {
        // Checks run in order: first the cap at the item's level plus 10 (level 3 caps at 13),
        // then the unlock from street cred, then Ice.
        if (upgradedLevel >= level+10) {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("error");
            UI.Instance.popupUI.Show("BALLER LEVEL REACHED", "You've upgraded this skill to the max!", "AWESOME!");
        }
        else if (upgradedLevel >= unlockedLevel) {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("error");
            UI.Instance.popupUI.Show("MORE STREET CRED NEEDED", "Your reputation on the streets is too low to get hooked up with this upgrade at the moment.", "GOT IT!");
        }
        else {        
            if (upgradeCost > WL.Instance.Ice) {
                UI.Instance.popupUI.OutOfIceMessage();
            }
            else {
                // The cached levels and upgradeCost are not refreshed here; they change only when
                // SetupStatBars runs again.
                WL.Instance.Ice -= upgradeCost;
                Skillz.Instance.UpgradeSkillLevel(skill);
                DarkTonic.MasterAudio.MasterAudio.PlaySound("newTask");
            }
        }

        base.OnClick();
    }
}
