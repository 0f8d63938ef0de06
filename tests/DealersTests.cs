/*
 * Plays the dealers, the weed plant and the pickups through the game host. Each test starts a
 * game, moves the player with typed commands, and triggers usables by broadcasting OnUse. It then
 * checks WL's values, the dialogue text and the scene objects. Restart keeps the save, so the
 * checks that follow a restart read what the save carried over.
 */
using System.Linq;
using UnityEngine;
using PixelCrushers.DialogueSystem;
using Xunit;

public class DealersTests : GameTest
{
	static Transform Player => Manager.Instance.stoner.transform;

	// What the action button does for the selected usable (UsableUI.OnUseSend).
	static void Use(Component usable)
	{
		// DontRequireReceiver keeps a usable with no OnUse handler from logging an error, which
		// NoErrors would catch.
		usable.transform.BroadcastMessage("OnUse", Player, SendMessageOptions.DontRequireReceiver);
		// One frame lets the conversation draw before ScreenText is read.
		Host.Step();
	}

	/// <summary>
	/// Single throws if no dealer, or more than one, has the name. FindObjectsOfType skips inactive
	/// objects, so a hidden dealer cannot be found here.
	/// </summary>
	static NPCDealer Dealer(string name) => Object.FindObjectsOfType<NPCDealer>().Single(d => d.name == name);

	[Fact]
	public void DealerSellsThroughItsConversationAndRemembersThePlayer()
	{
		StartGame();
		WL.Instance.Cash = 120;
		var ray = Dealer("Ray");
		Type("move Stoner 19 0 18", "wait 0.2");
		// Standing next to Ray sets his AI's "follow" item; walking back to the origin clears it.
		Assert.True(ray.aiRig.AI.WorkingMemory.GetItem<bool>("follow"));

		Use(ray);
		Assert.Contains("New face, huh? I got the good stuff: 10g for $50.", Host.ScreenText());
		Type("tap Response1");
		Assert.Equal(70, WL.Instance.Cash);
		Assert.Equal(10, WL.Instance.Weed);
		Assert.Contains("Pleasure doing business.", Host.ScreenText());
		// Three seconds let the closing line finish, so the conversation has ended before the
		// player walks away.
		Host.Run(3);
		Assert.False(DialogueManager.IsConversationActive);
		Type("move Stoner 0 0 0", "wait 0.2");
		Assert.False(ray.aiRig.AI.WorkingMemory.GetItem<bool>("follow"));
		NoErrors();

		// After the restart Ray greets the player differently, which shows the first sale was
		// saved.
		Restart();
		Use(Dealer("Ray"));
		Assert.Contains("Back again? Same deal: 10g for $50.", Host.ScreenText());
		NoErrors();
	}

	[Fact]
	public void DealerRefusesShortCashAndWeedStopsAtCapacity()
	{
		StartGame();
		var ray = Dealer("Ray");
		Use(ray);
		Type("tap Response1");
		// A fresh player has no cash, so the first offer is refused and no weed changes hands.
		Assert.Contains("Come back when you got the cash.", Host.ScreenText());
		Assert.Equal(0, WL.Instance.Weed);

		// 28 g is what a fresh player carries; the third 10 g goes over it.
		WL.Instance.Cash = 150;
		for (int i = 0; i < 3; i++)
		{
			// Each pass waits for the last conversation to close. Traced: 150 cash becomes 100 and
			// 10 g, then 50 and 20 g, then 0 and 28 g.
			Host.Run(3);
			Use(ray);
			Type("tap Response1");
		}
		Assert.Contains("You can't carry more than 28g of weed!", Host.ScreenText());
		Assert.Equal(0, WL.Instance.Cash);
		Assert.Equal(28, WL.Instance.Weed);
		NoErrors();
	}

	[Fact]
	public void FarDealersHideAndHigherLevelDealersHaveNoMapIcon()
	{
		StartGame();
		Host.Run(1);
		// Big Tony starts inactive, so he is reached through his DealerZone, which still
		// references him.
		var tony = Object.FindObjectsOfType<DealerZone>().Single(z => z.dealer.name == "Big Tony").dealer;
		Assert.False(tony.gameObject.activeSelf);
		Assert.True(Dealer("Ray").mapIcon.enabled);
		// Near his zone he becomes active, but his map icon stays off, unlike Ray's.
		Type("move Stoner -75 0 85", "wait 1");
		Assert.True(tony.gameObject.activeSelf);
		Assert.False(tony.mapIcon.enabled);
		NoErrors();
	}

	[Fact]
	public void PlantGrowsFromLevelTwoAndIsHarvested()
	{
		StartGame();
		WL.Instance.Level = 2;
		Host.Run(1);
		// At level 2 one plant is saved under "MJ_" within a second.
		var saved = Assert.Single(ASS.Instance.GetList<WeedInfo>("MJ_", null));
		// Anywhere on the field (20 x 20 about -30, -30), not only on its diagonal.
		Assert.NotEqual(saved.position.x, saved.position.z);
		Assert.InRange(saved.position.z, -40, -20);

		// The saved plant comes back after a restart.
		Restart();
		Host.Run(2);
		var plant = Object.FindObjectOfType<WeedPlant>();
		Assert.Equal(saved.position, plant.transform.position);
		Use(plant);
		Assert.Contains("Can't harvest immature weed plants!", Host.ScreenText());
		Assert.Matches(@"\[\d+%\]", plant.GetComponent<Usable>().overrideName);

		Host.Run(plant.weed.growTime + 2);
		Assert.EndsWith("[100%]", plant.GetComponent<Usable>().overrideName);
		// The harvest rounds up: for example, weedHarvest 5 with scale 1.1 gives ceil(5.5) = 6.
		int harvest = Mathf.CeilToInt(plant.weed.weedHarvest * plant.weed.scale);
		Use(plant);
		Assert.Equal(harvest, WL.Instance.Weed);
		// Unity's overloaded == reports a destroyed object as null, so this shows the harvested
		// plant was destroyed.
		Assert.True(plant == null);
		Assert.Empty(ASS.Instance.GetList<WeedInfo>("MJ_", null));
		NoErrors();
	}

	[Fact]
	public void EachPickupTypeChangesWhatItShould()
	{
		StartGame();
		var npc = Manager.Instance.stoner.PlayerNPC;
		var pistol = WeaponInventory.Instance.weaponInventory.First(w => w.title == "PISTOL");
		var gun = (WeaponGunBase)pistol.weapon;
		// The placed row at z = 6: cash, weed, ice, small health, big health, the pistol, its ammo.
		void Take(int x) => Type("move Stoner " + x + " 0 6", "wait 0.2");

		// Starting at 60 separates the two health pickups: the small one brings health to 85, the
		// big one to 100.
		npc.Health = 60;
		foreach (int x in new[] { 6, 9, 12, 15 }) Take(x);
		Assert.Equal(100, WL.Instance.Cash);
		Assert.Equal(100, DialogueLua.GetVariable("CashMade").AsInt);
		Assert.Equal(5, WL.Instance.Weed);
		Assert.Equal(10, WL.Instance.Ice);
		Assert.Equal(85, npc.Health);
		Take(18);
		Assert.Equal(100, npc.Health);
		Take(21);
		Assert.Equal(1, pistol.owned);
		Assert.Equal(gun.magazineCapacity, gun.remainingBullets);
		Take(24);
		// The ammo adds 24 bullets on top of the full magazine the pistol came with.
		Assert.Equal(gun.magazineCapacity + 24, gun.remainingBullets);

		Type("move Stoner -60 0 -20", "wait 0.2");
		Assert.Equal(1, WL.Instance.Level);
		Assert.Null(GameObject.Find("LevelUp"));

		// A dead player takes nothing.
		npc.Health = -1;
		// The cash lands on the player, yet with negative health it is neither collected nor
		// removed.
		PickupManager.Instance.Spawn(Player.position, PickupObject.Type.Cash, 40);
		Host.Run(0.2f);
		Assert.Equal(100, WL.Instance.Cash);
		Assert.NotNull(Object.FindObjectOfType<PickupObject>());
		NoErrors();
	}

	[Fact]
	public void SpeedWeedFromTheDealerRaisesThenRestoresSpeed()
	{
		StartGame();
		var character = Manager.Instance.stoner.m_Character;
		Assert.False(FXManager.Instance.fxWave.enabled);
		Use(Dealer("Ray"));
		Type("tap Response2");
		Assert.Equal(1.5f, character.m_DrugSpeed);
		Assert.True(FXManager.Instance.fxWave.enabled);
		// The 1.5 speed still holds at 14 s and is back to 1 by 16 s. The wave effect lasts longer
		// and is off by 19.5 s.
		Host.Run(14);
		Assert.Equal(1.5f, character.m_DrugSpeed);
		Host.Run(2);
		Assert.Equal(1f, character.m_DrugSpeed);
		Host.Run(3.5f);
		Assert.False(FXManager.Instance.fxWave.enabled);
		NoErrors();
	}
}
