using UnityEngine;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;

// Mission levels (the level, its boss and its mission with the mission's triggers and intro) and the
// opening cutscene of the first launch.
public static partial class Scenes
{
	static IntroHelper introHelper;

	static partial void BuildMissions()
	{
		managers.GetComponent<MissionManager>().levelList.Add(Level1());
		managers.GetComponent<MissionManager>().levelList.Add(Level2());
		OpeningCutscene();
	}

	// Level 1: the Pothead, whose talk starts "Mission1": get his stash back from the old warehouse,
	// then hand it over (success) or keep it (failure).
	static LevelInfo Level1()
	{
		var level = Host.CreatePrefab("Level1").AddComponent<LevelInfo>();
		level.level = 1;
		Boss(level.transform, "Pothead", new Vector3(-10, 0, 12), "Boss/Pothead");

		var mission = Obj("Mission1", level.transform).AddComponent<Mission>();
		mission.resetVariables = true;
		mission.setLevelNumber = 1;
		mission.missionMusic = "Mission1";
		level.missions = new[] { mission };

		// The intro flies over the warehouse as the mission starts.
		var warehouse = new Vector3(40, 0, -40);
		var intro = Obj("MissionIntro", mission.transform).AddComponent<IntroData>();
		intro.title = "FIND THE STASH";
		intro.pos1 = CameraSpot(intro.transform, "IntroFrom", warehouse + new Vector3(30, 25, -30), warehouse);
		intro.pos2 = CameraSpot(intro.transform, "IntroTo", warehouse + new Vector3(10, 8, -10), warehouse);
		var start = mission.gameObject.AddComponent<ExecuteEvent>();
		start.initialize = ExecuteEvent.Init.OnAwake;
		start.events = new UnityEvent();
		start.events.AddPersistentListener(intro.gameObject, "SendMessage", "ShowIntro");

		// The stash: 20 g of weed to pick up; it counts as collected and the player says so (the
		// bark's script moves the quest to its next entry).
		var stash = Obj("Stash", mission.transform);
		stash.transform.position = warehouse;
		TriggerBox(stash, new Vector3(4, 2, 4));
		stash.AddComponent<DMM.DMMapIcon>().icon = Sprite.Create("mission");
		var weed = stash.AddComponent<PickupObject>();
		weed.type = PickupObject.Type.Weed;
		weed.amount = 20;
		var counter = stash.AddComponent<SetLuaValue>();
		counter.initialize = SetLuaValue.Init.OnTriggerEnter;
		counter.type = SetLuaValue.Type.Int;
		counter.variable = "ItemsCollected";
		counter.value = "1";
		var found = stash.AddComponent<ShowDialogue>();
		found.initialize = ShowDialogue.Init.OnTriggerEnter;
		found.type = ShowDialogue.Type.Dialogue;
		found.actor = player;
		found.message = "Mission1/Stash";

		mission.gameObject.SetActive(false);
		return level;
	}

	// Level 2: Smokey, whose talk starts "Mission2": the Crips jumped his runner Lil D at the car wash;
	// get Lil D to the safe house, then come back to Smokey (success).
	static LevelInfo Level2()
	{
		var level = Host.CreatePrefab("Level2").AddComponent<LevelInfo>();
		level.level = 2;
		var smokey = Boss(level.transform, "Smokey", new Vector3(-20, 0, 20), "Boss/Smokey");
		var carWash = new Vector3(-40, 0, 40);
		var washers = Obj("Washers", level.transform);
		washers.transform.position = carWash + new Vector3(-5, 0, -3);
		Obj("PoliceTape", level.transform).transform.position = carWash + new Vector3(0, 0, -8);

		var mission = Obj("Mission2", level.transform).AddComponent<Mission>();
		mission.resetVariables = true;
		mission.setLevelNumber = 2;
		mission.missionMusic = "Mission2";
		level.missions = new[] { mission };

		// As it starts: the car wash crew are gone, the police tape left there is removed and the
		// Crips' crates stand in the yard.
		var fled = mission.gameObject.AddComponent<HandleObjects>();
		fled.initialize = HandleObjects.Init.OnAwake;
		fled.type = HandleObjects.Type.Disable;
		fled.objects = new[] { washers };
		mission.gameObject.AddComponent<FindDestroy>().destroy = "PoliceTape";
		var crates = Obj("Crates", mission.transform).AddComponent<InstantiateObject>();
		crates.transform.position = carWash + new Vector3(5, 0, -3);
		crates.go = Host.CreatePrefab("Crate");
		crates.go.AddComponent<BoxCollider>();
		crates.counts = 3;

		// Lil D bleeds, 1 health a second. Using him moves the mission marker from him to Smokey, shows
		// the safe house on the map, and his answer sends the safe house the message that puts him there.
		var lilD = Boss(mission.transform, "Lil D", carWash + new Vector3(0, 0, 4), "Mission2/LilD");
		lilD.gameObject.AddComponent<InflictDamage>().npc = lilD;
		var marker = lilD.GetComponent<DMM.DMMapIcon>();
		marker.icon = Sprite.Create("mission");
		var mark = lilD.gameObject.AddComponent<SetMapIcon>();
		mark.initialize = SetMapIcon.Init.OnUse;
		mark.targetMapIcon = smokey.GetComponent<DMM.DMMapIcon>();
		var safeHouse = Obj("SafeHouse", mission.transform);
		safeHouse.transform.position = new Vector3(-24, 0, 24);
		var swap = lilD.gameObject.AddComponent<SwapMapIcons>();
		swap.initialize = SwapMapIcons.Init.OnUse;
		swap.icon1 = marker;
		swap.icon2 = safeHouse.AddComponent<DMM.DMMapIcon>();
		swap.icon2.icon = Sprite.Create("safehouse");
		var move = safeHouse.AddComponent<MoveNPC>();
		move.initialize = MoveNPC.Init.OnMessage;
		move.type = MoveNPC.Type.SetPosition;
		move.npc = lilD;
		move.targetWaypoint = safeHouse.transform;
		safeHouse.SetActive(false);

		// The car wash: walking in brings out two Crips; walking out turns them into the mission's gang,
		// set on the player.
		var crips = Obj("Crips", mission.transform);
		var crew = new NPCGangster[2];
		for (int i = 0; i < crew.Length; i++)
		{
			var go = Character(Obj("Crip Thug", crips.transform));
			go.transform.position = carWash + new Vector3(i * 8 - 4, 0, 6);
			go.AddComponent<SetupBody>().accessories = new GameObject[0];
			Obj("AI", go.transform).AddComponent<RAIN.Core.AIRig>();
			var npc = go.AddComponent<NPCGangster>();
			npc.aiType = NPC.AIType.GangsterAI;
			npc.selfInit = true;
			npc.settings = new NPCSettings { ownGangName = GanglandManager.GangName.CRIP, isMale = true };
			crew[i] = npc;
		}
		crips.SetActive(false);
		var zone = Obj("CarWash", mission.transform);
		zone.transform.position = carWash;
		TriggerBox(zone, new Vector3(16, 4, 16));
		var show = zone.AddComponent<HandleObjects>();
		show.initialize = HandleObjects.Init.OnTriggerEnter;
		show.type = HandleObjects.Type.Enable;
		show.objects = new[] { crips };
		var gang = zone.AddComponent<SetGang>();
		gang.initialize = SetGang.Init.OnTriggerExit;
		gang.gangName = GanglandManager.GangName.MISSION;
		gang.npcs = crew;
		var attack = zone.AddComponent<SetTargetNPC>();
		attack.initialize = SetTargetNPC.Init.OnTriggerExit;
		attack.type = NPCGangster.FollowType.Attack;
		attack.npcs = crew;
		attack.target = player;
		attack.followDistance = 2;

		mission.gameObject.SetActive(false);
		return level;
	}

	static Transform CameraSpot(Transform parent, string name, Vector3 at, Vector3 lookAt)
	{
		var t = Obj(name, parent).transform;
		t.position = at;
		t.LookAt(lookAt);
		return t;
	}

	// A boss: an NPC the player uses to talk to; its conversation starts and finishes its missions.
	static NPCBoss Boss(Transform parent, string name, Vector3 at, string conversation)
	{
		var go = Character(Obj(name, parent));
		go.transform.position = at;
		go.AddComponent<SetupBody>().accessories = new GameObject[0];
		go.AddComponent<DMM.DMMapIcon>().icon = Sprite.Create("boss");
		go.AddComponent<OverrideActorName>().overrideName = name;
		var usable = go.AddComponent<Usable>();
		usable.overrideName = name;
		usable.maxUseDistance = 3;
		go.AddComponent<ConversationTrigger>().conversation = conversation;
		var boss = go.AddComponent<NPCBoss>();
		boss.aiType = NPC.AIType.BossAI;
		boss.selfInit = true;
		boss.settings = new NPCSettings { ownGangName = GanglandManager.GangName.NONE, isMale = true, aggressive = false };
		var ai = Obj("AI", go.transform);
		ai.AddComponent<RAIN.Core.AIRig>();
		ai.AddComponent<RAIN.Entities.EntityRig>();
		return boss;
	}

	// The opening cutscene: on the first launch IntroHelper turns off traffic, pedestrians and the
	// camera manager and starts IntroSequence. Path 0 plays on start; each path's last event starts the
	// next part, and the last path wakes the player up, fades the music and shows the logo.
	static void OpeningCutscene()
	{
		var camMan = Object.FindObjectOfType<BelriDor.CameraManager>();
		var helper = introHelper;
		helper.npcManager = cityNPCs;
		helper.carManager = cityCars;
		helper.camMan = camMan;
		helper.dlc = cityDlc;

		var go = Obj("IntroSequence");
		var seq = go.AddComponent<IntroSequence>();
		helper.introSequence = go;
		seq.helper = helper;
		seq.npc = player.GetComponent<NPCPlayer>();
		seq.playerTransform = player.transform;
		seq.playerPos = Obj("WakeUpSpot", go.transform).transform;
		seq.playerPos.position = player.transform.position;
		seq.camMan = camMan;
		seq.npcManager = cityNPCs;
		seq.carManager = cityCars;

		var screen = Obj("IntroScreen", go.transform);
		screen.AddComponent<Canvas>();
		seq.cg = Img("IntroCover", screen.transform).gameObject.AddComponent<CanvasGroup>();
		seq.subtitle = Label("IntroSubtitle", screen.transform, "THE MORNING AFTER", -250);
		seq.logo = Img("Logo", screen.transform, 100).gameObject;
		seq.logo.transform.localScale = Vector3.zero;

		Transform cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
		Vector3 p = player.transform.position;
		seq.paths = new[] {
			CameraPath(go, "Path0", cam, 8, p + new Vector3(0, 30, -40), p + new Vector3(0, 12, -15)),
			CameraPath(go, "Path1", cam, 8, p + new Vector3(40, 10, 0), p + new Vector3(20, 5, 10)),
			CameraPath(go, "Path2", cam, 8, p + new Vector3(-30, 15, 30), p + new Vector3(-10, 6, 10)),
			CameraPath(go, "Path3", cam, 8, p + new Vector3(0, 3, 4), p + new Vector3(0, 1.5f, 1.5f)),
		};
		seq.paths[0].playOnStart = true;
		PathEvent(seq.paths[0], 8, "StartPart2");
		PathEvent(seq.paths[1], 8, "StartPart3");
		PathEvent(seq.paths[2], 8, "StartPart4");
		PathEvent(seq.paths[3], 3, "WakeUp");
		PathEvent(seq.paths[3], 6, "FadeMusic");
		PathEvent(seq.paths[3], 8, "ShowLogo");
		go.SetActive(false);
	}

	static CameraPathAnimator CameraPath(GameObject parent, string name, Transform cam, float duration, params Vector3[] points)
	{
		var path = Obj(name, parent.transform).AddComponent<CameraPathAnimator>();
		path.animationObject = cam;
		path.duration = duration;
		path.points.AddRange(points);
		return path;
	}

	static void PathEvent(CameraPathAnimator path, float time, string method)
	{
		path.events.Add(new CameraPathAnimator.PathEvent { time = time, target = path.transform.parent.gameObject, methodName = method });
	}
}
