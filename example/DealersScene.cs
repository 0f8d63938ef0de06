/*
 * Builds the drug trade into the scene. BuildDealers runs from Game after BuildMarket and
 * BuildCustomers and works on the shared managers object. It adds the weed dialogue, two dealers
 * with their trigger zones, a weed spawner with one field and two strains, the pickup prefabs with
 * a row of placed pickups, and one drug. Dealer, WeedPlantPrefab and PickupPrefab build the
 * objects. Place puts copies of pickup prefabs into the world and sets how much each one gives.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

// Dealers in their zones, the weed plants' spawner, pickups and drugs.
public static partial class Scenes
{
	/// <summary>
	/// This method needs managers to exist already. It also needs WeaponInventory to hold an entry
	/// named "Pistol", which BuildMarket provides before this runs. Without that entry, Array.Find
	/// returns null and reading weaponPrefab throws.
	/// </summary>
	static partial void BuildDealers()
	{
		Add<WeedDialogue>(managers);

		var dealers = Obj("Dealers");
		dealers.AddComponent<DealerManager>();
		// The last three arguments are level, price and quantity, stored on DealerLogic. Ray deals
		// from level 0 and sells 10 for 50. Big Tony deals from level 3 and sells 50 for 200.
		Dealer(dealers.transform, "Ray", new Vector3(20, 0, 20), 0, 50, 10);
		Dealer(dealers.transform, "Big Tony", new Vector3(-80, 0, 90), 3, 200, 50);

		var spawner = Obj("WeedSpawner").AddComponent<WeedSpawner>();
		var field = Obj("WeedField", spawner.transform);
		field.transform.position = new Vector3(-30, 0, -30);
		var area = field.AddComponent<BoxCollider>();
		area.size = new Vector3(20, 1, 20);
		area.enabled = false;	// only its box is read
		spawner.spawnAreas = new[] { area };
		// Each strain pairs a harvest with a grow time: Skunk gives 10 after 45, and Purple Haze
		// gives 20 after 90.
		spawner.weedPresets = new[] {
			new WeedInfo { strain = "Skunk", weedHarvest = 10, growTime = 45 },
			new WeedInfo { strain = "Purple Haze", weedHarvest = 20, growTime = 90 },
		};
		spawner.weedPrefab = WeedPlantPrefab();

		var pickups = Add<PickupManager>(managers);
		pickups.cash = PickupPrefab("CashPickup", PickupObject.Type.Cash);
		pickups.weed = PickupPrefab("WeedPickup", PickupObject.Type.Weed);
		pickups.ice = PickupPrefab("IcePickup", PickupObject.Type.Ice);
		pickups.healthSmall = PickupPrefab("HealthSmallPickup", PickupObject.Type.Health);
		// Both health pickups share Type.Health. They differ only in the amount Place gives them,
		// 25 and 75.
		pickups.healthBig = PickupPrefab("HealthBigPickup", PickupObject.Type.Health);
		pickups.weapon = PickupPrefab("WeaponPickup", PickupObject.Type.Weapon);
		pickups.ammo = PickupPrefab("AmmoPickup", PickupObject.Type.Ammo);
		// Placed in the world: a cash stash near the start, a row of the other kinds beside it (the
		// weapon and its ammo are the market's pistol) and a level-up.
		var pistol = System.Array.Find(managers.GetComponent<WeaponInventory>().weaponInventory, w => w.name == "Pistol").weaponPrefab.GetComponent<Weapon>();
		// The row runs along x at z = 6, one pickup every 3 m from 6 to 24, near the player's
		// start at the origin.
		Place(pickups.cash, "CashStash", new Vector3(6, 0, 6), 100);
		Place(pickups.weed, "WeedStash", new Vector3(9, 0, 6), 5);
		Place(pickups.ice, "IceStash", new Vector3(12, 0, 6), 10);
		Place(pickups.healthSmall, "HealthSmall", new Vector3(15, 0, 6), 25);
		Place(pickups.healthBig, "HealthBig", new Vector3(18, 0, 6), 75);
		// The weapon pickup and the ammo pickup both carry the pistol's Weapon component. The
		// weapon gives 12 and the ammo gives 24.
		Place(pickups.weapon, "GunPickup", new Vector3(21, 0, 6), 12, pistol);
		Place(pickups.ammo, "AmmoPickup", new Vector3(24, 0, 6), 24, pistol);
		// The level-up prefab is built inline and is not kept on PickupManager, so this placed
		// copy is the only one made here.
		Place(PickupPrefab("LevelUpPickup", PickupObject.Type.LevelUp), "LevelUp", new Vector3(-60, 0, -20), 1);

		var drugs = Obj("SpeedWeed", managers.transform);
		var speedWeed = drugs.AddComponent<DrugItem>();
		speedWeed.title = "SPEED WEED";
		speedWeed.drugName = "SpeedWeed";
		speedWeed.drug = drugs.AddComponent<SpeedWeedDrug>();
		// This replaces the inventory's drug list with a single entry.
		managers.GetComponent<DrugInventory>().drugs = new[] { speedWeed };
	}

	// A dealer stands in its zone; the zone's trigger makes it follow the player inside.
	static void Dealer(Transform root, string name, Vector3 at, int level, int price, int quantity)
	{
		// The zone is on ZoneLayer, which the player's usable selector also targets, as set in
		// BuildCustomers.
		var zone = Obj(name + " Zone", root);
		zone.layer = ZoneLayer;
		zone.transform.position = at;
		var trigger = zone.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = 10;

		// The dealer is a child of its zone, so it starts at the zone's centre, inside the 10 m
		// trigger.
		var go = Character(Obj(name, zone.transform));
		go.AddComponent<SetupBody>().accessories = new GameObject[0];
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<DMM.DMMapIcon>().icon = Sprite.Create("dealer");
		go.AddComponent<OverrideActorName>().overrideName = name;
		var usable = go.AddComponent<Usable>();
		usable.overrideName = name;
		usable.maxUseDistance = 3;
		var logic = go.AddComponent<DealerLogic>();
		logic.dealLevel = level;
		logic.weedPrice = price;
		logic.weedQuantity = quantity;
		var npc = go.AddComponent<NPCDealer>();
		npc.aiType = NPC.AIType.DealerAI;
		npc.settings = new NPCSettings { ownGangName = GanglandManager.GangName.DEALER, isMale = true };
		var ai = Obj("AI", go.transform);
		ai.AddComponent<RAIN.Core.AIRig>();
		ai.AddComponent<RAIN.Entities.EntityRig>();
		// DealerZone is added last so it can point at the NPCDealer created just above.
		zone.AddComponent<DealerZone>().dealer = npc;
	}

	// Plants grow on their own; using one harvests it once grown.
	static WeedPlant WeedPlantPrefab()
	{
		var go = Host.CreatePrefab("WeedPlant");
		var capsule = go.AddComponent<CapsuleCollider>();
		// A centre of 0.6 with height 1.2 puts the capsule's base at the plant's origin, on the
		// ground.
		capsule.height = 1.2f; capsule.radius = 0.5f; capsule.center = new Vector3(0, 0.6f, 0);
		go.AddComponent<OverrideActorName>();
		var usable = go.AddComponent<Usable>();
		usable.overrideName = "Weed Plant";
		usable.maxUseDistance = 3;
		var plant = go.AddComponent<WeedPlant>();
		plant.plant = Obj("Plant", go.transform);
		// Empty arrays mean completing the plant toggles no other behaviours.
		plant.enableOnComplete = new MonoBehaviour[0];
		plant.disableOnComplete = new MonoBehaviour[0];
		return plant;
	}

	static PickupObject PickupPrefab(string name, PickupObject.Type type)
	{
		var go = Host.CreatePrefab(name);
		var trigger = go.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		// The trigger sphere is raised 0.5 m, so with a radius of 0.8 it reaches from 0.3 m below
		// the origin to 1.3 m above.
		trigger.radius = 0.8f;
		trigger.center = new Vector3(0, 0.5f, 0);
		Obj("Model", go.transform, 0.5f);
		var pickup = go.AddComponent<PickupObject>();
		pickup.type = type;
		return pickup;
	}

	static void Place(PickupObject prefab, string name, Vector3 at, int amount, Weapon weapon = null)
	{
		// Instantiating the component clones its whole GameObject at the scene root and returns
		// the clone's PickupObject. The prefab itself is left unchanged.
		var pickup = Object.Instantiate(prefab, at, Quaternion.identity);
		pickup.name = name;
		pickup.amount = amount;
		// Non-weapon pickups get a null weapon by default.
		pickup.weapon = weapon;
	}
}
