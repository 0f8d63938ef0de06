using System.Linq;
using UnityEngine;
using PathologicalGames;
using RAIN.Navigation.Waypoints;
using Xunit;

public class CityTests : GameTest
{
	// A returning player (no intro), with the city's dice fixed.
	static void Load()
	{
		PlayerPrefs.SetInt("IntroShown", 1);
		Random.InitState(9);
		Host.LoadScene(0);
		Host.LoadScene(1);
	}

	static Transform Player => GameObject.Find("Stoner").transform;
	static float Far(Transform t) => Vector3.Distance(t.position, Player.position);
	static Transform[] Instances(SpawnPool pool) => pool.GetComponentsInChildren<Transform>(true).Where(t => t.parent == pool.transform).ToArray();
	static Transform[] Live(SpawnPool pool) => Instances(pool).Where(t => t.gameObject.activeSelf).ToArray();

	[Fact]
	public void PedestriansSpawnNearThePlayerUpToTheCapAndGoBackWhenFar()
	{
		PlayerPrefs.SetInt("Setting_Quality", 1);	// the tier a first launch picks
		Load();
		Host.Run(0.5f);
		var pedestrians = CustomerManager.Instance.spawner;
		pedestrians.maxActiveNPC = 3;
		pedestrians.QualityChanged();
		Host.Run(15);
		QualitySetting tier = QualityManager.Instance.CurrentQuality;
		Assert.Equal(1, tier.qualityLevel);
		var walkers = Live(pedestrians.npcPool);
		Assert.Equal(3, walkers.Length);
		Assert.All(walkers, w => Assert.InRange(Far(w), tier.npcDistance / 2, tier.npcDistance));

		Type("move Stoner 0 0 600", "wait 2");
		Assert.Empty(Live(pedestrians.npcPool));
		Assert.Subset(Instances(pedestrians.npcPool).ToHashSet(), walkers.ToHashSet());	// kept for reuse

		// Back at the start the spawners come on again.
		Type("move Stoner 0 0 0", "wait 3");
		Assert.NotEmpty(Live(pedestrians.npcPool));
		NoErrors();
	}

	[Fact]
	public void GangSpawnerFillsItsWaypointsAndRefillsWhenAGangsterDies()
	{
		Load();
		var turf = GameObject.Find("BloodTurf").GetComponent<GangSpawner>();
		turf.respawnTime = 3;
		Host.Run(0.5f);
		var pool = PoolManager.Pools["Gangsters"];
		var points = turf.GetComponent<WaypointRig>().WaypointSet.Waypoints;
		var gang = Live(pool);
		// Three groups of two at three different waypoints, each with an AI rig from the pool.
		Assert.Equal(turf.totalNumber, gang.Length);
		Assert.Equal(3, gang.Select(g => points.FindIndex(p => Vector3.Distance(p.Position, g.position) < 1.7f)).Where(i => i >= 0).Distinct().Count());
		Assert.All(gang, g => Assert.Equal("GangsterAI", g.GetComponent<NPC>().aiRig.name.Replace("(Clone)", "")));

		// The Crips' turf opens at level 2.
		Assert.Null(GameObject.Find("Crip(Clone)"));
		WL.Instance.Level = 2;
		Host.Run(1);
		Assert.Equal(2 * turf.totalNumber, Live(pool).Length);

		// A dead gangster far from the player goes back to the pool, its rig to the AI pool, and the
		// turf fills up again with the same instance.
		var victim = gang[0].GetComponent<NPCGangster>();
		var rig = victim.aiRig;
		victim.IncurDamage(Player.GetComponent<NPC>(), 1000);
		Host.Run(0.5f);
		Assert.False(victim.gameObject.activeSelf);
		Assert.False(rig.gameObject.activeSelf);
		Assert.Same(AIPool.Instance.aiPool.transform, rig.transform.parent);
		Host.Run(turf.respawnTime + 1);
		Assert.True(victim.gameObject.activeSelf);
		Assert.Equal(2 * turf.totalNumber, Live(pool).Length);
		NoErrors();
	}

	[Fact]
	public void SimulatorWalksAnNpcAlongItsNetwork()
	{
		Load();
		Host.Run(0.5f);
		var points = GameObject.Find("BloodTurf").GetComponent<WaypointRig>().WaypointSet.Waypoints;
		var walker = new GameObject("Walker");
		walker.transform.position = points[2].Position + new Vector3(2, 0, 0);
		var md = new MovementData { transform = walker.transform, waypointNetwork = "BloodTurf", movementSpeed = 10, patrol = false };
		var lost = new MovementData { transform = new GameObject("Lost").transform, waypointNetwork = "Nowhere" };
		NPCSimulator.Instance.RegisterNPC(md);
		NPCSimulator.Instance.RegisterNPC(lost);
		Host.Step();
		Assert.Equal(2, md.currentWaypoint);	// the nearest first

		// Three 15 m legs at 10 m/s: it stops at the last waypoint.
		Host.Run(6);
		Assert.Equal(points.Count - 1, md.currentWaypoint);
		Assert.True(Vector3.Distance(points[points.Count - 1].Position, walker.transform.position) <= md.closeEnough);
		Assert.Equal(Vector3.zero, lost.transform.position);

		// Patrolling, it goes round to the first again.
		md.patrol = true;
		Host.Run(1);
		Assert.Equal(0, md.currentWaypoint);
		NPCSimulator.Instance.UnregisterNPC(md);
		Vector3 stopped = walker.transform.position;
		Host.Run(1);
		Assert.Equal(stopped, walker.transform.position);
		NoErrors();
	}

	[Fact]
	public void EnemiesSpawnAwayFromThePlayerAndGoFindTheirBoss()
	{
		Load();
		var spawner = GameObject.Find("CholloSpawner").GetComponent<EnemySpawner>();
		spawner.maxEnemies = 2;
		Transform near = spawner.spawnPoints[1], far = spawner.spawnPoints[0];
		Player.position = near.position;
		Host.Run(7);
		var pool = PoolManager.Pools["CholloSpawner"];
		var enemies = Instances(pool);
		Assert.Equal(2, pool.Count);
		Assert.Equal(2, enemies.Length);
		var boss = GameObject.Find("Chollo Boss");
		foreach (var e in enemies)
		{
			Assert.Equal(far.position, e.position);
			Assert.False(e.gameObject.activeSelf);	// out of sight, out of the scene
			Assert.Same(boss, e.GetComponent<NPC>().aiRig.AI.WorkingMemory.GetItem<GameObject>("followTarget"));
		}
		Player.position = far.position + new Vector3(0, 0, 10);
		Host.Run(1);
		Assert.All(enemies, e => Assert.True(e.gameObject.activeSelf));
		NoErrors();
	}

	[Fact]
	public void TrafficKeepsTheTiersCarsNearThePlayerAndNoneWhileDisabled()
	{
		Load();
		Host.Run(10);
		QualitySetting tier = QualityManager.Instance.CurrentQuality;
		var pool = PoolManager.Pools["Cars"];
		Assert.Equal(tier.carMaxCount, Live(pool).Length);
		Assert.All(Live(pool), c => Assert.InRange(Far(c), tier.carDistance / 2, tier.carDistance));

		// Back from far away, with one road left: one car on it, not two on top of each other.
		Type("move Stoner 0 0 600", "wait 2");
		Assert.Empty(Live(pool));
		var cars = CarManager.Instance;
		cars.spawnPoints = new[] { cars.spawnPoints[0] };
		Type("move Stoner 0 0 0", "wait 5");
		Assert.Single(Live(pool));
		cars.enabled = false;
		Host.Run(5);
		Assert.Empty(Live(pool));
		NoErrors();
	}

	[Fact]
	public void LimitedPoolRefusesPastItsLimitAndReusesADespawnedCar()
	{
		Load();
		Host.Run(0.5f);
		var sedan = CarManager.Instance.cars[0].prefab;
		var pool = PoolManager.Pools.Create("Parking");
		pool.CreatePrefabPool(new PrefabPool(sedan.transform) { preloadAmount = 1, limitInstances = true, limitAmount = 2 });
		var a = pool.Spawn(sedan, Vector3.zero, Quaternion.identity);
		var b = pool.Spawn(sedan, Vector3.one, Quaternion.identity);
		Assert.Null(pool.Spawn(sedan, Vector3.zero, Quaternion.identity));
		Assert.Equal(2, pool.Count);
		Host.Step();

		// OnDespawned reaches the car: a car the player drove gets its traffic AI back.
		a.GetComponent<AwesomeCarAI>().enabled = false;
		pool.Despawn(a);
		Assert.True(a.GetComponent<AwesomeCarAI>().enabled);
		Assert.Same(a, pool.Spawn(sedan, Vector3.zero, Quaternion.identity));
		pool.Despawn(b, 1);
		Host.Run(0.5f);
		Assert.True(b.gameObject.activeSelf);
		Host.Run(1);
		Assert.False(b.gameObject.activeSelf);
		Assert.Equal(1, pool.Count);
		NoErrors();
	}

	[Fact]
	public void DlcAddsItsPackAndServesAssetsFromItsBundle()
	{
		Load();
		Host.Run(0.5f);
		Assert.Contains(CustomerManager.Instance.spawner.npcs, n => n.name == "Hipster");
		Assert.Contains(CarManager.Instance.cars, c => c.prefab.name == "Lowrider");

		var dlc = Object.FindObjectOfType<DLC>();
		object asset = null;
		dlc.GetAsset("citypack", a => asset = a);
		Host.Step();
		Assert.Contains("City Pack", ((TextAsset)asset).text);
		NoErrors();
		dlc.GetAsset("skins", a => asset = a);
		Assert.Contains("Error: skins not found in the DLC", Host.Errors);

		// A second pack tells its listeners when its bundle is in.
		var done = new GameObject("dlc3");
		done.SetActive(false);
		var other = done.AddComponent<DLC>();
		other.BundleURL = dlc.BundleURL;
		bool downloaded = false;
		other.onDownloaded += () => downloaded = true;
		done.SetActive(true);
		Host.Run(0.1f);
		Assert.True(downloaded);

		// A pack whose bundle is not there: the download fails and it serves nothing.
		Host.Errors.Clear();
		var lost = new GameObject("dlc2");
		lost.SetActive(false);
		var pack = lost.AddComponent<DLC>();
		pack.BundleURL = new System.Uri(System.IO.Path.GetFullPath("no-such.bundle")).AbsoluteUri;
		lost.SetActive(true);
		Host.Run(0.1f);
		pack.GetAsset("citypack", a => asset = null);
		Assert.True(Host.Errors.Exists(e => e.Contains("WWW download had an error")), string.Join("\n", Host.Errors));
		Assert.Contains("Error: DLC Not Available", Host.Errors);
		Assert.NotNull(asset);
	}
}
