using UnityEngine;
using PathologicalGames;
using PixelCrushers.DialogueSystem;
using RAIN.Navigation.Waypoints;
using Gangs = GanglandManager.GangName;

// The living city: the gangs and their relations, the AI rig pool, the waypoint simulator, pedestrian
// street corners (on the customers' SpawnerManager), gang turfs, an enemy spawner, traffic and the DLC.
public static partial class Scenes
{
	// For the intro (IntroHelper.npcManager, .carManager, .dlc): the NPC root, the traffic and the DLC object.
	static GameObject cityNPCs, cityDlc;
	static CarManager cityCars;

	static partial void BuildCity()
	{
		Add<NPCSimulator>(managers).deathCheckLayer = 1;

		// One Gang a name; the street gangs hate each other, the police watches the player.
		var gangRoot = Obj("Gangs", managers.transform).transform;
		Gang NewGang(Gangs name, params (Gangs, float)[] rivals)
		{
			var g = Obj(name.ToString(), gangRoot).AddComponent<Gang>();
			g.gangName = name;
			g.rivalGangs = System.Array.ConvertAll(rivals, r => new GangRelations { gangName = r.Item1, baseHatred = r.Item2 });
			return g;
		}
		managers.GetComponent<GanglandManager>().gangs = new[] {
			NewGang(Gangs.PLAYER), NewGang(Gangs.NONE), NewGang(Gangs.DEALER),
			NewGang(Gangs.POLICE, (Gangs.PLAYER, 0f), (Gangs.BLOOD, 0.5f), (Gangs.CRIP, 0.5f), (Gangs.CHOLLO, 0.5f)),
			NewGang(Gangs.BLOOD, (Gangs.CRIP, 1.2f), (Gangs.CHOLLO, 0.8f), (Gangs.PLAYER, 0.3f)),
			NewGang(Gangs.CRIP, (Gangs.BLOOD, 1.2f), (Gangs.CHOLLO, 0.8f), (Gangs.PLAYER, 0.3f)),
			NewGang(Gangs.CHOLLO, (Gangs.BLOOD, 0.8f), (Gangs.CRIP, 0.8f), (Gangs.PLAYER, 0.3f)),
			NewGang(Gangs.MISSION, (Gangs.PLAYER, 1.5f)),
		};

		// The AI rigs NPCs borrow (NPC.useAIPool): one prefab pool a type, named after NPC.AIType.
		var aiPool = Obj("AIPool");
		var rigs = aiPool.AddComponent<SpawnPool>();
		rigs.poolName = "aiPool";
		foreach (NPC.AIType type in System.Enum.GetValues(typeof(NPC.AIType)))
		{
			var rig = Host.CreatePrefab(type.ToString());
			rig.AddComponent<RAIN.Core.AIRig>();
			rig.AddComponent<RAIN.Entities.EntityRig>();
			rigs._perPrefabPoolOptions.Add(new PrefabPool(rig.transform) { preloadAmount = 2 });
		}
		aiPool.AddComponent<AIPool>().aiPool = rigs;

		// Pedestrians are the customers' prefabs on the customers' SpawnerManager; these street corners
		// (off screen, about 32 m and 56 m from the start) let them walk where the game begins. A corner
		// spawns between half the tier's npcDistance and npcDistance - 10: 32 m suits tier 0, 56 m tiers 1 and 2.
		SpawnerManager pedestrians = Object.FindObjectOfType<CustomerManager>().spawner;
		foreach (float x in new[] { 30f, -30f, 55f, -55f })
		{
			var corner = Obj("StreetCorner", pedestrians.transform);
			corner.transform.position = new Vector3(x, 0, -10);
			corner.AddComponent<MeshRenderer>();
			corner.AddComponent<NPCSpawner>();
		}

		// A pooled NPC: its AI rig comes from the AI pool on Init.
		T Walker<T>(string name, NPC.AIType ai, Gangs gang) where T : NPC
		{
			var go = Character(Host.CreatePrefab(name), 2.8f);
			go.AddComponent<SetupBody>().accessories = new GameObject[0];
			go.AddComponent<DMM.DMMapIcon>().enabled = false;
			go.AddComponent<OverrideActorName>().overrideName = name;
			var npc = go.AddComponent<T>();
			npc.useAIPool = true;
			npc.aiType = ai;
			npc.settings = new NPCSettings { ownGangName = gang, isMale = true, speed = 1.2f, health = 80, remainingHealth = 80 };
			return npc;
		}
		GameObject Gangster(string name, Gangs gang, NPCSDN.Type distance)
		{
			var npc = Walker<NPCGangster>(name, NPC.AIType.GangsterAI, gang);
			npc.gameObject.AddComponent<NPCSDN>().simulationType = distance;
			return npc.gameObject;
		}

		// The NPC root the intro switches off: the pedestrians, gang turfs (each a GangSpawner whose WaypointRig is the
		// network its gangsters patrol, named after it) and an enemy spawner.
		cityNPCs = Obj("NPCManager");
		cityNPCs.AddComponent<NPCManager>();
		pedestrians.transform.SetParent(cityNPCs.transform);
		void Turf(string name, Vector3 center, int level, GameObject prefab)
		{
			var go = Obj(name, cityNPCs.transform);
			go.transform.position = center;
			var set = go.AddComponent<WaypointRig>().WaypointSet;
			for (int i = 0; i < 6; i++)
				set.Waypoints.Add(new Waypoint { Position = center + Quaternion.Euler(0, i * 60, 0) * new Vector3(0, 0, 15) });
			var spawner = go.AddComponent<GangSpawner>();
			spawner.poolName = "Gangsters";
			spawner.npcs = new[] { prefab };
			spawner.totalNumber = 6;
			spawner.groupSize = 2;
			spawner.respawnTime = 10;
			spawner.level = level;
		}
		Turf("BloodTurf", new Vector3(-150, 0, 40), 0, Gangster("Blood", Gangs.BLOOD, NPCSDN.Type.Simulate));
		Turf("CripTurf", new Vector3(-150, 0, -150), 2, Gangster("Crip", Gangs.CRIP, NPCSDN.Type.Simulate));

		// Chollos gather around their boss, spawned where the player is not; they show only when the player is near.
		var boss = Walker<NPCGangster>("Chollo Boss", NPC.AIType.BossAI, Gangs.CHOLLO);
		boss.selfInit = true;
		var cholloBoss = Object.Instantiate(boss.gameObject, new Vector3(-200, 0, 150), Quaternion.identity, cityNPCs.transform);
		cholloBoss.name = "Chollo Boss";
		var enemies = Obj("CholloSpawner", cityNPCs.transform).AddComponent<EnemySpawner>();
		enemies.transform.position = cholloBoss.transform.position;
		enemies.enemies = new[] { Gangster("Chollo", Gangs.CHOLLO, NPCSDN.Type.Disable) };
		enemies.spawnPoints = new[] { Obj("CholloPoint", enemies.transform, 0, -40).transform, Obj("CholloPoint", enemies.transform, 0, 40).transform };
		enemies.targets = new[] { cholloBoss };
		enemies.maxEnemies = 4;
		enemies.spawnRange = new Vector2(1, 3);

		// Traffic: cars from the pool at spawn points along the roads.
		GameObject Car(string name)
		{
			var go = Host.CreatePrefab(name);
			go.AddComponent<Rigidbody>().isKinematic = true;
			var box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(2, 1.5f, 4.5f); box.center = new Vector3(0, 0.75f, 0);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<AwesomeCarPhysics>().audioSource = go.AddComponent<AudioSource>();
			go.AddComponent<AwesomeCarAI>();
			go.AddComponent<AwesomeController>();
			go.AddComponent<DMM.DMMapIcon>().iconName = "car";
			// The usable is on the car itself, so the pool's OnDespawned reaches UsableCar.
			go.AddComponent<OverrideActorName>().overrideName = name.ToUpperInvariant();
			var usable = go.AddComponent<Usable>();
			usable.type = Usable.Type.Car;
			usable.overrideName = name.ToUpperInvariant();
			usable.maxUseDistance = 3;
			usable.useSprite = Sprite.Create("use_car");
			go.AddComponent<UsableCar>();
			return go;
		}
		cityCars = Obj("CarManager").AddComponent<CarManager>();
		cityCars.cars = new[] { new CarInfo { prefab = Car("Sedan"), chance = 3 }, new CarInfo { prefab = Car("Van") } };
		var roads = new[] { new Vector3(40, 0, 10), new Vector3(-45, 0, 0), new Vector3(5, 0, -50), new Vector3(60, 0, 150), new Vector3(-100, 0, 120) };
		cityCars.spawnPoints = System.Array.ConvertAll(roads, p => { var t = Obj("CarSpawn", cityCars.transform).transform; t.position = p; return t; });

		// The DLC pack: it downloads its bundle and adds its pedestrians and cars when switched on.
		cityDlc = Obj("dlc");
		cityDlc.SetActive(false);
		var dlc = cityDlc.AddComponent<DLC>();
		dlc.BundleURL = new System.Uri(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", "DLC", "citypack.bundle")).AbsoluteUri;
		dlc.version = 1;
		cityDlc.AddComponent<NPCDlc>().npcs = new[] { Customer("Hipster", true), Customer("Skater", false) };
		cityDlc.AddComponent<CarDlc>().cars = new[] { new CarInfo { prefab = Car("Lowrider"), chance = 2 } };
	}
}
