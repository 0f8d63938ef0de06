using System;
using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

// Selling weed: customers spawn while the player is in Downtown (south of the start); the player walks up to
// one, the prompt appears and the action button uses it.
public class CustomersTests : GameTest
{
	static void StartInDowntown(int weed)
	{
		StartGame();
		WL.Instance.Weed = weed;
		WalkIn();
	}

	static void WalkIn()
	{
		Type("move Stoner 0 0 -80", "wait 5");
	}

	static CustomerLogic WalkUpToCustomer()
	{
		var customer = AreaCustomers().First(c => c.npc.usable.enabled);
		var p = customer.transform.position;
		Type(FormattableString.Invariant($"move Stoner {p.x} {p.y} {p.z + 1.5f}"), "wait 0.2");
		return customer;
	}

	// Pedestrians may stand on the customer's spot: using one disables it and the prompt moves on.
	static void Use(CustomerLogic customer)
	{
		for (int i = 0; i < 5 && customer.npc.usable.enabled; i++) Type("tap ActionButton", "wait 0.1");
	}

	static CustomerLogic[] AreaCustomers() => UnityEngine.Object.FindObjectsOfType<CustomerLogic>().Where(c => c.area != null).ToArray();

	static int Counter(string name) => DialogueLua.GetVariable(name).AsInt;

	[Fact]
	public void SellingWeedToACustomer()
	{
		StartInDowntown(10);
		int cash = WL.Instance.Cash;
		var customer = WalkUpToCustomer();
		Assert.Contains("???", Host.ScreenText());
		Use(customer);
		Assert.True(LuaFunctions.Instance.deal);
		Assert.Contains(customer.info.npcName + Environment.NewLine + "Hey man, I need", Host.ScreenText());

		Type("tap Response1");
		int sold = Counter("WeedSold");
		Assert.Equal(customer.info.isSpecial ? 4 : 2, sold);
		Assert.Equal(10 - sold, WL.Instance.Weed);
		Assert.True(Counter("CashMade") > 0);
		Assert.Equal(cash + Counter("CashMade"), WL.Instance.Cash);
		Assert.Equal(1, Counter("CustomersServed"));
		Assert.Equal(customer.info.isSpecial ? 1 : 0, Counter("SpecialServed"));
		Assert.Equal(1, customer.info.npcTrust);
		Assert.True(customer.info.lastDeal > 0);
		Assert.Equal(customer.info.npcName, customer.npc.usable.overrideName);

		Type("tap DialogueContinue");
		Assert.False(DialogueManager.IsConversationActive);
		Assert.False(LuaFunctions.Instance.deal);
		NoErrors();
	}

	[Fact]
	public void WithoutWeedThereIsNoSale()
	{
		StartInDowntown(0);
		var customer = WalkUpToCustomer();
		Use(customer);
		Assert.Contains("You're not holding?", Host.ScreenText());
		Type("tap DialogueContinue");
		Assert.Equal(0, Counter("CustomersServed"));
		Assert.Equal(0, WL.Instance.Cash);
		Assert.Equal(0, customer.info.npcTrust);
		Assert.Equal(0f, customer.info.lastDeal);
		NoErrors();
	}

	[Fact]
	public void GangColoursFrightenTheCustomerUntilThePlayerIsFarAway()
	{
		StartInDowntown(10);
		Manager.Instance.stoner.PlayerNPC.settings.ownGangName = GanglandManager.GangName.BLOOD;   // as the Blood outfit sets it
		var customer = WalkUpToCustomer();
		Use(customer);
		var memory = customer.npc.aiRig.AI.WorkingMemory;
		Assert.False(DialogueManager.IsConversationActive);
		Assert.True(memory.GetItem<bool>("flee"));
		Type("wait 6");
		Assert.True(memory.GetItem<bool>("flee"));   // still close by

		Type("move Stoner 0 0 -80", "wait 1.5");
		Assert.False(memory.GetItem<bool>("flee"));
		Assert.Null(customer.npc.attacker);
		Assert.Equal(10, WL.Instance.Weed);
		NoErrors();
	}

	[Fact]
	public void RegularsAreSavedForTheAreaAndComeBack()
	{
		UnityEngine.Random.InitState(1);
		StartInDowntown(10);
		var regular = WalkUpToCustomer();
		Use(regular);
		Type("tap Response1", "tap DialogueContinue");
		string name = regular.info.npcName, key = "Customers_Downtown";
		for (int i = 0; i < 20 && AreaCustomers().Length < 2; i++) Type("wait 1");
		Type("move Stoner 0 0 0", "wait 0.2");   // leaving the area saves its customers
		var saved = ASS.Instance.GetList<CustomerInfo>(key, null);
		Assert.Contains(saved, c => c.npcName == name && c.npcTrust == 1);
		Assert.Contains(saved, c => c.npcTrust == 0);

		Restart();
		Type("move Stoner 0 0 -80", "wait 0.2", "move Stoner 0 0 0", "wait 0.2");
		Assert.Equal(new[] { name }, ASS.Instance.GetList<CustomerInfo>(key, null).Select(c => c.npcName));

		// Customers far from the player go back to the pool; each visit brings up to five. A regular is
		// picked now and then, and more often once a minute of world time has passed since the deal.
		CustomerLogic back = null;
		for (int i = 0; i < 10 && back == null; i++)
		{
			Type("move Stoner 0 0 300", "wait 1.5", "move Stoner 0 0 -80", "wait 8");
			back = AreaCustomers().FirstOrDefault(c => c.info.npcName == name && c.info.npcTrust == 1);
		}
		Assert.NotNull(back);
		Assert.Equal(name, back.npc.usable.overrideName);
		Assert.Equal(1, CustomerManager.Instance.pool.prefabPools["Rasta"].totalCount);   // specials: one at a time
		NoErrors();
	}
}
