using System.Linq;
using UnityEngine;
using Xunit;

// The market's purchases through its tapped BuyButton, and the ATM.
public class MarketTests : GameTest
{
	// A saved player (level, cash, ice) starts the game and opens the main menu.
	static void StartWith(int level, int cash, int ice)
	{
		PlayerPrefs.SetString("wl", "[" + level + "," + cash + ",0," + ice + "]");
		StartGame();
		Type("key Escape", "wait 0.1");
	}

	static void OpenMarket(string tab)
	{
		Type("tap MARKET", "wait 0.1", "tap " + tab, "wait 0.1");
	}

	// Taps the item's button in the market's list.
	static void Pick(string title)
	{
		Object.FindObjectsOfType<MarketButton>().First(b => b.title.text == title).button.onClick.Invoke();
	}

	[Fact]
	public void SkillUpgradeCostsMoreEachLevelUntilStreetCredRunsOut()
	{
		StartWith(3, 0, 60);
		OpenMarket("SKILLS");
		Assert.Contains("SPEED", Type("screen"));
		Type("tap BUY");
		Assert.Equal(55, WL.Instance.Ice);
		Assert.Equal(1, Skillz.Instance.GetSkillLevel(Skillz.SkillType.Speed));
		Assert.Equal(1.07f, Manager.Instance.stoner.PlayerNPC.settings.speed, 3);
		Type("tap BUY");
		Assert.Equal(45, WL.Instance.Ice);   // the second level cost 2 x 5
		Assert.Equal("15", UI.Instance.marketUI.buyButton.priceText.text);

		// Hustle needs level 3, so a level 3 player may upgrade it once.
		Pick("HUSTLE");
		Type("tap BUY");
		Assert.Equal(35, WL.Instance.Ice);
		Assert.Equal(2f, Skillz.Instance.GetSkillValue(Skillz.SkillType.Hustle));
		Assert.Contains("MORE STREET CRED NEEDED", Type("tap BUY", "screen"));
		Assert.Equal(35, WL.Instance.Ice);
		Assert.Equal(1, Skillz.Instance.GetSkillLevel(Skillz.SkillType.Hustle));
		NoErrors();
	}

	// The menu holds time still, so WL's delayed save waits; quitting from the menu saves it all the same.
	[Fact]
	public void PurchaseInTheMenuIsKeptWhenTheAppQuitsFromTheMenu()
	{
		StartWith(3, 0, 40);
		OpenMarket("SKILLS");
		Type("tap BUY", "quit");
		Restart();
		Assert.Equal(35, WL.Instance.Ice);
		Assert.Equal(1, Skillz.Instance.GetSkillLevel(Skillz.SkillType.Speed));
		NoErrors();
	}

	[Fact]
	public void GunIsBoughtWithIceAndItsAmmoWithCash()
	{
		StartWith(2, 150, 30);
		OpenMarket("WEAPONS");
		Pick("PISTOL");
		Type("tap BUY");
		var pistol = WeaponInventory.Instance.weaponInventory.First(w => w.title == "PISTOL");
		Assert.Equal(1, pistol.owned);
		Assert.Equal(5, WL.Instance.Ice);
		Assert.Contains("BUY 12 AMMO", Type("screen"));

		Type("tap BUY");
		Assert.Equal(50, WL.Instance.Cash);
		Assert.Equal(12, pistol.weapon.remainingBullets);
		Assert.Contains("NOT ENOUGH CASH!", Type("tap BUY", "screen"));
		Assert.Equal(12, pistol.weapon.remainingBullets);

		// The gun is in the player's weapon cycle: fists, bat (not owned), pistol.
		Assert.Same(pistol.weapon, WeaponInventory.Instance.GetNextWeapon(Manager.Instance.stoner.PlayerNPC));
		NoErrors();
	}

	[Fact]
	public void OutfitIsBoughtAndWornButNotChangedInTheHood()
	{
		StartWith(2, 0, 20);
		OpenMarket("OUTFITS");
		Pick("BLOOD");
		Assert.True(UI.Instance.marketUI.anchor.GetComponentInChildren<OutfitPreview>().accessories[0].activeSelf);   // the bandana
		Type("tap BUY");
		var npc = Manager.Instance.stoner.PlayerNPC;
		Assert.Equal(5, WL.Instance.Ice);
		Assert.Equal("BLOOD", OutfitInventory.Instance.outfit.title);
		Assert.Equal(GanglandManager.GangName.BLOOD, npc.settings.ownGangName);
		Assert.Equal("Outfit_Blood", npc.GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture.name);
		Assert.True(npc.transform.Find("Bandana").gameObject.activeSelf);

		Type("move Stoner 150 0 0");
		Pick("STREET");
		Assert.Contains("CANT CHANGE IN THE HOOD!", Type("tap BUY", "screen"));
		Assert.Equal("BLOOD", OutfitInventory.Instance.outfit.title);
		NoErrors();
	}

	[Fact]
	public void HiredCrewFollowsThePlayerAndComesBackAfterARestart()
	{
		StartWith(5, 0, 50);
		OpenMarket("CREW");
		Type("tap BUY", "wait 0.1");
		Assert.Equal(30, WL.Instance.Ice);
		Assert.Contains("HIRED", Type("screen"));
		var crew = Assert.Single(Object.FindObjectsOfType<NPCHired>());
		var player = Manager.Instance.stoner.gameObject;
		Assert.Same(player, crew.followTarget);
		Assert.Equal(NPCGangster.FollowType.Protect, crew.type);
		Assert.Equal(1, WeaponInventory.Instance.weaponInventory.First(w => w.weapon.type == Weapon.WeaponType.Hired).owned);

		// Not enough Ice for the next one: the out-of-ice popup leads to the store.
		Pick("ENFORCER");
		Assert.Contains("OUT OF ICE!", Type("tap BUY", "screen"));
		Type("tap PopupButton1");
		Assert.Equal(2, UI.Instance.mainUI.currentPageNo);
		Assert.Single(Object.FindObjectsOfType<NPCHired>());

		Restart();
		crew = Assert.Single(Object.FindObjectsOfType<NPCHired>());
		Assert.Same(Manager.Instance.stoner.gameObject, crew.followTarget);
		NoErrors();
	}

	[Fact]
	public void AtmTradesIceForCashAndDisablesWhatIsNoLongerAffordable()
	{
		StartWith(1, 0, 12);
		Assert.Contains("25 ICE is not interactable", Type("tap ATM", "tap 25 ICE"));
		Type("tap 10 ICE");
		Assert.Equal(2, WL.Instance.Ice);
		Assert.Equal(1500, WL.Instance.Cash);
		Assert.Contains("5 ICE is not interactable", Type("tap 5 ICE"));
		Type("tap 1 ICE");
		Assert.Equal(1, WL.Instance.Ice);
		Assert.Equal(1600, WL.Instance.Cash);
		NoErrors();
	}
}
