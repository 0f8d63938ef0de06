/*
 * Builds the market and the ATM. Local helpers create market items under one "MarketItems" holder,
 * together with the prefabs and preview models the items point to, and hand arrays of them to the
 * inventory components on managers. Then it wires three buttons on the pause page, the market page
 * (tabs, stats, item button prefab, detail labels, stat bars, buy button, preview stage) and the
 * ATM page. It reads the static fields mainUI, player, managers and ui, so they must be set before
 * it runs. Creation order matters: the player's bandana and cap exist before the outfits list
 * them, and the pistol prefab exists before each crew body takes it as its weapon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// The market (skills, weapons, outfits, cars, crew) and the ATM: the items with their prefabs and
// inspector values, the pause page's buttons to them, the market page and the ATM page.
public static partial class Scenes
{
	/// <summary>
	/// The local functions below capture the variables items, main, dude, pistol and fire, so each
	/// one is declared after what it uses is set.
	/// </summary>
	static partial void BuildMarket()
	{
		// Every market item is parented here, which lets the weapon inventory later gather its
		// entries from this holder's children.
		Transform items = Obj("MarketItems").transform;
		// The button lambdas further down capture this local rather than the static field.
		MainUI main = mainUI;

		// Builds one item of type T with the shared fields, with scale defaulting to 1; weapons
		// raise it to 2 and cars lower it to 0.5. The icon name comes from the object name, so
		// "Pistol" gives "icon_pistol".
		T Item<T>(string name, string title, int level, int price, string description) where T : MarketItem
		{
			var item = Obj(name, items).AddComponent<T>();
			item.title = title;
			item.description = description;
			item.icon = Sprite.Create("icon_" + name.ToLowerInvariant());
			item.level = level;
			item.price = price;
			item.scale = 1;
			return item;
		}
		// Adds a child that starts inactive; the accessories made this way stay off until
		// something turns them on.
		GameObject Hidden(string name, Transform parent)
		{
			var go = Obj(name, parent);
			go.SetActive(false);
			return go;
		}
		Material Mat(string name) { return new Material((Shader)null) { name = name }; }
		// Builds a prefab with a MeshRenderer whose material has the same name; cars use it as
		// their prefab, and crew use it as their preview.
		GameObject Model(string name)
		{
			var go = Host.CreatePrefab(name);
			go.AddComponent<MeshRenderer>().material = Mat(name);
			return go;
		}

		// ---- the player's look: body mesh and the accessories outfits switch on ----
		Obj("StonerMesh", player.transform).AddComponent<SkinnedMeshRenderer>().material = Mat("Stoner");
		// The bandana and cap must exist here, because the Blood and Crip outfits below take them
		// as accessories.
		var bandana = Hidden("Bandana", player.transform);
		var cap = Hidden("Cap", player.transform);

		// ---- the preview model for skills and outfits ----
		var dude = Host.CreatePrefab("DudePreview");
		// The empty key and "IDLE" both lead to Idle. The loop then adds one entry per skill type,
		// keyed by the upper-cased enum name and named by the enum name.
		var controller = new RuntimeAnimatorController { name = "DudePreview" }.Add("", 0, "Idle", "", 0).Add("IDLE", 0, "Idle", "", 0);
		foreach (Skillz.SkillType type in System.Enum.GetValues(typeof(Skillz.SkillType)))
			controller.Add(type.ToString().ToUpperInvariant(), 0, type.ToString(), "", 2);
		dude.AddComponent<Animator>().runtimeAnimatorController = controller;
		Obj("Mesh", dude.transform).AddComponent<SkinnedMeshRenderer>().material = Mat("DudePreview");
		var outfitPreview = dude.AddComponent<OutfitPreview>();
		outfitPreview.phone = Hidden("Phone", dude.transform);
		outfitPreview.briefcase = Hidden("Briefcase", dude.transform);
		outfitPreview.blunt = Hidden("Blunt", dude.transform);
		// These preview accessories are in the same order, bandana then cap, as the pair made on
		// the player.
		outfitPreview.accessories = new[] { Hidden("Bandana", dude.transform), Hidden("Cap", dude.transform) };

		// ---- skills: one item per Skillz.SkillType ----
		var skills = new List<SkillItem>();
		// The three arrays are indexed by (int)type, so they need one entry for each SkillType
		// value, numbered from 0 without gaps. With five entries, a sixth value or a gap would
		// throw IndexOutOfRangeException.
		int[] skillLevels = { 1, 2, 1, 3, 1 }, skillPrices = { 5, 8, 6, 10, 4 };
		string[] skillText = { "Run faster and leave trouble behind.", "Hit harder with fists and weapons.",
			"Take more hits before going down.", "Talk customers into better prices.", "Carry more weed at a time." };
		foreach (Skillz.SkillType type in System.Enum.GetValues(typeof(Skillz.SkillType)))
		{
			int i = (int)type;
			// The enum name becomes the object name and the icon key, and its upper-case form
			// becomes the title.
			var skill = Item<SkillItem>(type.ToString(), type.ToString().ToUpperInvariant(), skillLevels[i], skillPrices[i], skillText[i]);
			skill.skill = type;
			skill.previewPrefab = dude;
			skill.spotLight = true;
			skills.Add(skill);
		}
		// Enum.GetValues returns the values sorted, so with values 0..4 the index of each skill in
		// this array equals its (int)type.
		managers.GetComponent<Skillz>().skillInventory = skills.ToArray();

		// ---- weapons: unarmed in slot 0, a melee weapon, a gun, the hired crew's command; their animator
		// layers are the characters' controller's (CombatScene) ----
		T WeaponPrefab<T>(string name, Weapon.WeaponType type, bool melee, int animLayer, float optimalRange, float maxRange, float maxDamage) where T : Weapon
		{
			// Builds a weapon prefab with its combat ranges and damage; every weapon gets
			// targetSpeed 5 and an icon named "weapon_" plus the lowercase name.
			var go = Host.CreatePrefab(name);
			var w = go.AddComponent<T>();
			w.type = type;
			w.melee = melee;
			w.weaponIcon = Sprite.Create("weapon_" + name.ToLowerInvariant());
			w.animLayer = animLayer;
			w.optimalRange = optimalRange;
			w.maxRange = maxRange;
			w.maxDamage = maxDamage;
			w.targetSpeed = 5;
			return w;
		}
		// Wraps a weapon prefab in a market item; only the prefab's GameObject is stored.
		WeaponItem WeaponEntry(string name, string title, int level, int price, string description, Weapon prefab)
		{
			var item = Item<WeaponItem>(name, title, level, price, description);
			item.weaponPrefab = prefab.gameObject;
			item.scale = 2;
			return item;
		}

		// Fists: optimal range 1, maximum range 1.5, damage 10, animator layer 2.
		var fists = WeaponPrefab<WeaponUnarmed>("Fists", Weapon.WeaponType.Unarmed, true, 2, 1, 1.5f, 10);
		fists.hitFX = "punchHit";

		var bat = WeaponPrefab<WeaponMelee>("Bat", Weapon.WeaponType.Melee, true, 4, 1.5f, 2, 25);
		bat.gameObject.AddComponent<MeshRenderer>().material = Mat("Bat");
		// The trigger box is 0.9 long and centred at z 0.45, so it runs from z 0 to z 0.9 along
		// the bat. It starts disabled and is handed to the weapon through bat.collider.
		var batCollider = bat.gameObject.AddComponent<BoxCollider>();
		batCollider.isTrigger = true;
		batCollider.size = new Vector3(0.1f, 0.1f, 0.9f);
		batCollider.center = new Vector3(0, 0, 0.45f);
		batCollider.enabled = false;
		bat.collider = batCollider;
		bat.animTriggers = new[] { "Swing1", "Swing2" };
		bat.hitFX = "batHit";
		bat.hitsPerSecond = 1.5f;
		bat.rightHandPosition = new Vector3(0.05f, 0, 0);
		bat.weaponRotation = new Vector3(0, 0, 90);
		bat.aimIKTransform = Obj("Aim", bat.transform).transform;

		// Pistol: optimal range 15, maximum range 60, damage 30. A capacity of 96 with 12-round
		// magazines is 8 full magazines.
		var pistol = WeaponPrefab<WeaponGunBase>("Pistol", Weapon.WeaponType.Gun, false, 3, 15, 60, 30);
		pistol.gameObject.AddComponent<MeshRenderer>().material = Mat("Pistol");
		pistol.animTrigger = "Shoot";
		pistol.accuracy = 80;
		pistol.roundsPerSecond = 4;
		pistol.reloadTime = 1.5f;
		pistol.magazineCapacity = 12;
		pistol.maxCapacity = 96;
		pistol.rightHandPosition = new Vector3(0.05f, 0.02f, 0.1f);
		// The muzzle sits 0.25 forward and 0.05 up, and the same transform is both the shot origin
		// and the aim IK target.
		pistol.shootFrom = Obj("Muzzle", pistol.transform).transform;
		pistol.shootFrom.localPosition = new Vector3(0, 0.05f, 0.25f);
		pistol.aimIKTransform = pistol.shootFrom;
		pistol.shootFX = "pistolShot"; pistol.reloadFX = "pistolReload"; pistol.cockFX = "pistolCock"; pistol.emptyFX = "gunEmpty";
		// FireFX is parented to the muzzle, so its flashes, light and particles all sit at the
		// shot origin.
		var fire = Obj("FireFX", pistol.shootFrom).AddComponent<FireFX>();
		pistol.fireFX = fire;
		// Flash captures fire, so it is only called after fire is assigned; each flash gets its
		// own SpriteRenderer.
		GameObject Flash(string name) { var go = Obj(name, fire.transform); go.AddComponent<SpriteRenderer>(); return go; }
		fire.muzzleFlash = Flash("MuzzleFlash");
		fire.sideMuzzle = Flash("SideMuzzle");
		fire.topMuzzle = Flash("TopMuzzle");
		fire.randomMuzzleSprite = new[] { Sprite.Create("muzzle_0"), Sprite.Create("muzzle_1") };
		fire.randomMuzzleSideSprite = new[] { Sprite.Create("muzzle_side_0"), Sprite.Create("muzzle_side_1") };
		fire.lightFlash = Obj("LightFlash", fire.transform);
		fire.lightFlash.AddComponent<Light>();
		fire.lightIntensity = 2;
		fire.lightRange = 20;
		fire.gunSmoke = Obj("GunSmoke", fire.transform).AddComponent<ParticleSystem>();
		fire.heatParticles = Obj("Heat", fire.transform).AddComponent<ParticleSystem>();
		fire.shotgunSparks = Obj("Sparks", fire.transform).AddComponent<ParticleSystem>();

		// The crew command deals no damage of its own (maxDamage 0).
		var command = WeaponPrefab<WeaponHired>("Crew", Weapon.WeaponType.Hired, false, 5, 10, 30, 0);
		command.hitFX = "sickEm";

		// Unarmed and Crew are free and hidden, so they are entries in the inventory rather than
		// goods for sale.
		var unarmed = WeaponEntry("Unarmed", "FISTS", 1, 0, "Your bare hands.", fists);
		unarmed.hidden = true;
		WeaponEntry("Bat", "BASEBALL BAT", 1, 10, "A solid swing settles most arguments.", bat);
		// ammoPrice is set on the item that WeaponEntry returns.
		WeaponEntry("Pistol", "PISTOL", 2, 25, "A 12 round pistol. Ammo is paid in cash.", pistol).ammoPrice = 100;
		var hired = WeaponEntry("Hired", "CREW", 1, 0, "Point your crew at a target.", command);
		hired.hidden = true;
		// GetComponentsInChildren(true) also finds inactive objects and keeps hierarchy order.
		// That order is Unarmed, Bat, Pistol, Hired, the order they were created in.
		managers.GetComponent<WeaponInventory>().weaponInventory = items.GetComponentsInChildren<WeaponItem>(true);

		// ---- outfits: each one a texture and a gang ----
		OutfitItem Outfit(string name, string title, int level, int price, GanglandManager.GangName gang, params GameObject[] accessories)
		{
			// The description reuses the title, so "BLOOD" gives "Wear the colours of the blood."
			var item = Item<OutfitItem>(name, title, level, price, "Wear the colours of the " + title.ToLowerInvariant() + ".");
			item.texture = new Texture2D(4, 4) { name = "Outfit_" + name };
			item.gangName = gang;
			item.accessories = accessories;
			item.previewPrefab = dude;
			item.spotLight = true;
			return item;
		}
		var outfits = managers.GetComponent<OutfitInventory>();
		outfits.outfits = new[] {
			Outfit("Street", "STREET", 1, 0, GanglandManager.GangName.NONE),
			Outfit("Blood", "BLOOD", 2, 15, GanglandManager.GangName.BLOOD, bandana),
			Outfit("Crip", "CRIP", 3, 20, GanglandManager.GangName.CRIP, cap),
		};
		// The textures array runs parallel to outfits: index 0 is Street, 1 is Blood and 2 is
		// Crip.
		outfits.textures = System.Array.ConvertAll(outfits.outfits, o => o.texture);

		// ---- cars ----
		CarItem Car(string name, string title, int level, int price, float speed, float handling, float durability)
		{
			var item = Item<CarItem>(name, title, level, price, "Roll through the city in style.");
			// One model serves as both the car that is spawned and the preview.
			item.carPrefab = item.previewPrefab = Model(name);
			item.speed = speed; item.handling = handling; item.durability = durability;
			item.gasPrice = 20;
			item.usesIce = false;
			item.scale = 0.5f;
			return item;
		}
		managers.GetComponent<CarInventory>().carInventory = new[] {
			Car("Lowrider", "LOWRIDER", 4, 60, 3.5f, 3, 3),
			Car("Van", "VAN", 6, 90, 2.5f, 2, 5),
		};

		// ---- crew: NPCHired prefabs, spawned at their item's position ----
		CrewItem Crew(string name, string title, int level, int price, float health, float combat, float speed, Vector3 spawn)
		{
			// Each crew member's prefab is a full character, built with the shared character and
			// limb helpers.
			var go = Character(Host.CreatePrefab(name), 1.8f, 0.3f, false);
			Limbs(go, Obj("RightHand", go.transform).transform);   // the characters' bones and controller (CombatScene)
			Obj("Mesh", go.transform).AddComponent<SkinnedMeshRenderer>().material = Mat(name);
			var body = go.AddComponent<SetupBody>();
			body.npcTexture = new Texture2D(4, 4) { name = name };
			body.accessories = new GameObject[0];
			// Every crew body carries the pistol prefab made above.
			body.weapon = pistol.gameObject;
			go.AddComponent<Combat>();
			Obj("AI", go.transform).AddComponent<RAIN.Core.AIRig>();
			go.AddComponent<DMM.DMMapIcon>().enabled = false;
			var npc = go.AddComponent<NPCHired>();
			npc.aiType = NPC.AIType.GangsterAI;
			// Health and remainingHealth start equal, 90 of 90 for the Homie and 130 of 130 for
			// the Enforcer.
			npc.settings = new NPCSettings { health = health, remainingHealth = health, combat = combat, speed = speed, isMale = true };
			go.AddComponent<CrewItem>().crewPrefab = go;   // NPCHired.AfterDeathRoutine reports it to CrewInventory.CrewDead

			// This is a second CrewItem, the market entry under items, separate from the one
			// placed on the prefab; both name the same crewPrefab.
			var item = Item<CrewItem>(name, title, level, price, "Hire a homie who has your back.");
			item.transform.position = spawn;
			item.crewPrefab = go;
			item.npc = npc;
			item.followDistance = 2.5f;
			// The preview is a plain model of its own, not the character prefab.
			item.previewPrefab = Model(name + "Preview");
			return item;
		}
		managers.GetComponent<CrewInventory>().crewInventory = new[] {
			Crew("Homie", "HOMIE", 2, 20, 90, 20, 0.5f, new Vector3(3, 0, -3)),
			Crew("Enforcer", "ENFORCER", 5, 45, 130, 35, 0.4f, new Vector3(-3, 0, -3)),
		};

		// ---- the pause page's buttons to the market, store and ATM pages (hidden while the market shows) ----
		var row = Obj("MenuButtons", main.pages[0].transform, -100);
		string[] pageNames = { "MARKET", "STORE", "ATM" };
		for (int i = 0; i < pageNames.Length; i++)
		{
			// Each pass copies its page number into a fresh variable, so every lambda keeps its
			// own value: MARKET opens page 1, STORE page 2 and ATM page 3. Capturing i instead
			// would leave all three buttons opening page 4.
			int pageNo = i + 1;
			// Btn takes y then x, so the three buttons sit at x -200, 0 and 200.
			Btn(pageNames[i], row.transform, pageNames[i], () => main.ShowPage(pageNo), 0, -200 + 200 * i);
		}
		// The button is created with no action, and its listener is added afterwards to a
		// GetMoreIceButton on the same object; both the market and ATM pages use it.
		void GetIce(Transform parent, float y, float x)
		{
			var b = Btn("GET ICE", parent, "GET ICE", null, y, x);
			b.onClick.AddListener(b.gameObject.AddComponent<GetMoreIceButton>().OnClick);
		}

		// ---- the market page ----
		Transform page = main.pages[1].transform;
		// The market page starts hidden until ShowPage(1) opens it.
		page.gameObject.SetActive(false);
		var market = page.gameObject.AddComponent<MarketUI>();
		ui.marketUI = market;
		market.mainButtonRow = row;
		market.marketButtonRow = Obj("MarketButtons", page, 450);
		string[] tabs = { "SKILLS", "WEAPONS", "OUTFITS", "CARS", "CREW" };
		for (int i = 0; i < tabs.Length; i++)
		{
			// The tabs sit at x -500 to 300; their pageNo values 0 to 4 number the market's tabs,
			// not the main UI pages.
			var tab = Btn(tabs[i], market.marketButtonRow.transform, tabs[i], null, 0, -500 + 200 * i).gameObject.AddComponent<MenuButton>();
			tab.pageNo = i;
			tab.glow = Obj("Glow", tab.transform);
		}
		// BACK returns to page 0, the pause page.
		Btn("BACK", page, "BACK", () => main.ShowPage(0), 450, 550);
		string[] statNames = { "LEVEL", "CASH", "WEED", "ICE" };
		market.stats = new Text[statNames.Length];
		for (int i = 0; i < statNames.Length; i++)
		{
			// Each value sits 80 to the right of its label; LEVEL runs from -500 to -420 and ICE
			// from 100 to 180. The entries of stats follow the order LEVEL, CASH, WEED, ICE.
			Label(statNames[i] + "Label", page, statNames[i], 380, -500 + 200 * i);
			market.stats[i] = Label(statNames[i] + "Stat", page, "", 380, -420 + 200 * i);
		}
		// GET ICE sits at x 400, to the right of the ICE value.
		GetIce(page, 380, 400);

		market.contentPanel = Obj("Items", page, 340, -450).transform;
		var buttonPrefab = Host.CreatePrefab("MarketButton");
		buttonPrefab.AddComponent<Image>();
		var marketButton = buttonPrefab.AddComponent<MarketButton>();
		marketButton.button = buttonPrefab.AddComponent<Button>();
		// The listener is added as a persistent one by method name, so it is stored with the
		// prefab and its copies. The listeners added with AddListener at the GET ICE and ATM
		// buttons are runtime-only and are not stored.
		marketButton.button.onClick.AddPersistentListener(marketButton, "OnClick");
		marketButton.icon = Img("Icon", buttonPrefab.transform);
		marketButton.title = Label("Title", buttonPrefab.transform, "");
		market.buttonPrefab = marketButton;

		market.title = Label("ItemTitle", page, "", 300, 100);
		market.description = Label("ItemDescription", page, "", 260, 100);
		market.itemStatUI = new StatItemUI[3];
		// Three stat rows at y 200, 160 and 120, each with ten bar images, Bar1 to Bar10, under
		// "Bars".
		for (int i = 0; i < 3; i++)
		{
			var stat = Obj("Stat" + i, page, 200 - 40 * i, 100).AddComponent<StatItemUI>();
			stat.title = Label("StatTitle", stat.transform, "");
			stat.progressParent = Img("Bars", stat.transform).gameObject;
			for (int b = 1; b <= 10; b++) Img("Bar" + b, stat.progressParent.transform);
			market.itemStatUI[i] = stat;
		}

		var buy = Obj("BUY", page, -300, 100);
		buy.AddComponent<Image>();
		var buyButton = buy.AddComponent<BuyButton>();
		buyButton.button = buy.AddComponent<Button>();
		buyButton.actionText = Label("Action", buy.transform, "");
		// Below the action label are the required text (offset -40) and the price with its
		// currency image (offset -80).
		buyButton.required = Obj("Required", buy.transform, -40);
		buyButton.requiredText = Label("RequiredText", buyButton.required.transform, "");
		buyButton.price = Obj("Price", buy.transform, -80);
		buyButton.priceText = Label("PriceText", buyButton.price.transform, "");
		buyButton.currencyImage = Img("Currency", buyButton.price.transform);
		buyButton.iceSprite = Sprite.Create("currency_ice");
		buyButton.cashSprite = Sprite.Create("currency_cash");
		market.buyButton = buyButton;

		// The preview stage holds an anchor, a point light and a 40-degree spot light as children;
		// skills and outfits set spotLight on their items.
		var stage = Obj("Preview", page, -1000);
		market.anchor = Obj("Anchor", stage.transform).transform;
		market.pointLight = Obj("PointLight", stage.transform, 2).transform;
		market.pointLight.gameObject.AddComponent<Light>();
		market.spotLight = Obj("SpotLight", stage.transform, 3).transform;
		market.spotLight.gameObject.AddComponent<Light>().spotAngle = 40;

		// ---- the ATM page: Ice for Cash ----
		Transform atmPage = main.pages[3].transform;
		// The ATM page starts hidden until ShowPage(3) opens it.
		atmPage.gameObject.SetActive(false);
		var atm = atmPage.gameObject.AddComponent<ATMUI>();
		Label("ATMTitle", atmPage, "ATM", 300);
		Label("ATMInfo", atmPage, "TRADE ICE FOR CASH", 250);
		// ATMUI's diamonds array sets the number of buttons; they stack at y 150, 70, -10 and so
		// on, 80 apart.
		atm.buttons = new IceButton[atm.diamonds.Length];
		for (int i = 0; i < atm.diamonds.Length; i++)
		{
			// The button is named by its amount, such as "<amount> ICE", while its label stays
			// empty. The Text found inside it, inactive ones included, becomes the IceButton's
			// diamonds field.
			var b = Btn(atm.diamonds[i] + " ICE", atmPage, "", null, 150 - 80 * i);
			var iceButton = b.gameObject.AddComponent<IceButton>();
			iceButton.button = b;
			iceButton.diamonds = b.GetComponentInChildren<Text>(true);
			b.onClick.AddListener(iceButton.OnClick);
			atm.buttons[i] = iceButton;
		}
		// Below the trade buttons come GET ICE at y -250 and BACK at y -330.
		GetIce(atmPage, -250, 0);
		Btn("BACK", atmPage, "BACK", () => main.ShowPage(0), -330);
	}
}
