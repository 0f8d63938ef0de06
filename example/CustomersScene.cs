using UnityEngine;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;

// Selling weed: the customer areas (trigger zones that spawn customers while the player is inside), the
// spawners and customer prefabs, the deal's Lua side, and the usable prompt on the player.
public static partial class Scenes
{
	static partial void BuildCustomers()
	{
		// The Dialogue Manager is kept across loads; a reloaded scene's copy destroys itself, so only the first gets one.
		var dialogue = Object.FindObjectOfType<DialogueSystemController>().gameObject;
		if (!dialogue.GetComponent<LuaFunctions>()) dialogue.AddComponent<LuaFunctions>();

		var root = Obj("Customers");
		root.AddComponent<DealDialogue>();
		var names = root.AddComponent<NameGenerator>();
		names.maleNames = new[] { "James", "Mike", "Tony", "Chris", "Dave", "Eddie", "Frank", "Gary", "Hank", "Jake", "Kevin", "Marcus", "Oscar", "Ray", "Vince" };
		names.femaleNames = new[] { "Anna", "Becky", "Carla", "Diana", "Emma", "Fiona", "Grace", "Holly", "Jade", "Kate", "Linda", "Maria", "Nina", "Rosa", "Tina" };

		var spawner = Obj("CustomerSpawners").AddComponent<SpawnerManager>();
		spawner.poolName = "npcPool";
		spawner.npcs = new[] { Customer("CustomerMale", true), Customer("CustomerFemale", false) };
		// Downtown lies south of the start. Its spawners are at its far end, behind the camera (which looks north),
		// 30, 45 and 60 m from where the player comes in (0, 0, -80), so one of them suits each tier's spawn distance.
		foreach (float z in new[] { -110f, -125f, -140f })
		{
			var s = Obj("CustomerSpawner", spawner.transform);
			s.transform.position = new Vector3(0, 0, z);
			s.AddComponent<MeshRenderer>();
			s.AddComponent<NPCSpawner>();
		}

		var cm = root.AddComponent<CustomerManager>();
		cm.poolName = "customerPool";
		cm.spawner = spawner;
		// Downtown, from level 0. Areas start off: CustomerManager switches them on from the player's level.
		var downtown = Obj("Downtown");
		downtown.transform.position = new Vector3(0, 0, -100);
		var zone = TriggerBox(downtown, new Vector3(100, 20, 100));
		downtown.AddComponent<DMM.DMMapIcon>().iconName = "Downtown";
		var area = downtown.AddComponent<CustomerArea>();
		area.zoneCollider = zone;
		area.minSpecialCustomers = 1;
		var special = Customer("Rasta", true);
		special.GetComponent<NPCCustomer>().maxAge = 40;
		area.specialCustomers = new[] { special };
		downtown.SetActive(false);
		cm.areas = new[] { area };

		// The usable prompt: the selector on the player sends OnUse to what it picks through the HUD's action button.
		var selector = Obj("UsableSelector", player.transform, 1).AddComponent<UsableSelectorHUD>();
		selector.radius = 3;
		selector.targetLayers = 1 | 1 << ZoneLayer;	// bodies, and the zones of the car door and the places
		var prompt = Host.CreatePrefab("UsableUI");
		prompt.AddComponent<Canvas>();
		prompt.AddComponent<CanvasGroup>();
		var usableUI = prompt.AddComponent<UsableUI>();
		usableUI.namePanel = Obj("NamePanel", prompt.transform);
		usableUI.nameText = Label("UsableName", usableUI.namePanel.transform, "");
		usableUI.noNamePanel = Obj("NoNamePanel", prompt.transform);
		Label("UsableNoName", usableUI.noNamePanel.transform, "???");
		selector.usableUI = usableUI;
		var action = ui.hudUI.actionButton;
		action.image = action.GetComponent<Image>();
		action.gameObject.SetActive(false);
	}

	static GameObject Customer(string name, bool male)
	{
		var go = Character(Host.CreatePrefab(name), 2.8f);
		go.AddComponent<SetupBody>().accessories = new GameObject[0];
		go.AddComponent<DMM.DMMapIcon>().enabled = false;
		go.AddComponent<OverrideActorName>();
		var usable = go.AddComponent<Usable>();
		usable.type = Usable.Type.Customer;
		usable.maxUseDistance = 3;
		usable.offset = new Vector3(0, 2.2f, 0);
		usable.useSprite = Sprite.Create("use_deal");
		go.AddComponent<BarkStarter>().conversation = "Game/Bark";
		go.AddComponent<NPCDespawn>();
		go.AddComponent<CustomerLogic>().info = new CustomerInfo();
		var npc = go.AddComponent<NPCCustomer>();
		npc.aiType = NPC.AIType.CustomerAI;
		npc.settings = new NPCSettings { isMale = male, ownGangName = GanglandManager.GangName.NONE, aggressive = false };
		var rig = Obj("CustomerAI", go.transform);
		rig.AddComponent<RAIN.Core.AIRig>();
		rig.AddComponent<RAIN.Entities.EntityRig>();
		return go;
	}
}
