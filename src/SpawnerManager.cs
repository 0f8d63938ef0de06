/*
 * Pools NPC prefabs in a named SpawnPool and switches child NPCSpawner components on and off
 * around the player. Awake builds a name-to-prefab dictionary and one PrefabPool per prefab. Start
 * caches the spawners and the player, reads limits from the current quality preset, then runs a
 * loop every half second. Public checks limit spawning by pool count and by distance from the
 * player.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using DarkTonic.MasterAudio;
using PathologicalGames;

public class SpawnerManager : MonoBehaviour 
{
	public string poolName;
	public GameObject[] npcs;
	public Dictionary<string, GameObject> npcDic;
	[HideInInspector]
	public Transform player;
	
	private NPCSpawner[] spawners;
	public SpawnPool npcPool;

	private float npcDistance;
	public int maxActiveNPC = 10;
	private int maxNPCs = 5;
	
	void Awake()
	{
		this.CreateDic();
		CreatePrefabPools(npcs);
	}

	public void AddDLC(GameObject[] npcs)
	{
		// New prefabs get pools before they are appended. CreateDic then rebuilds the whole
		// dictionary, and Dictionary.Add throws if two prefabs share a name.
		CreatePrefabPools(npcs);
		this.npcs = this.npcs.Concat(npcs).ToArray();
		this.CreateDic();
	}

	public void CreateDic()
	{
		npcDic = new Dictionary<string, GameObject>();
		foreach(GameObject go in npcs)
		{
			npcDic.Add(go.name, go);
		}
	}

	void Start () 
	{
		spawners = gameObject.GetComponentsInChildren<NPCSpawner>();
		player = GameObject.FindGameObjectWithTag("Player").transform;

		QualityChanged();
		
		if(npcs.Length > 0)
			this.StartCoroutine("EnableDisableRoutine");
	}

	//Sets up NPC Pooling
	private void CreatePrefabPools(GameObject[] npcs)
	{
		// The pool is created only when none is assigned yet, so later prefab batches add to the
		// same SpawnPool.
		if(npcPool == null)
			npcPool = PoolManager.Pools.Create(poolName);

	    //Add a pool for each NPC prefab
	    foreach (GameObject prefab in npcs)
	    {
	    	PrefabPool pool = new PrefabPool(prefab.transform);
	    	pool.extraInstancesWhileBusy = maxActiveNPC;
	    	npcPool.prefabPools.Add(pool);
	    }
	  }

	public void QualityChanged()
	{
		// The preset count is capped by maxActiveNPC: npcMaxCount 20 with maxActiveNPC 10 gives
		// maxNPCs 10.
		maxNPCs = QualityManager.Instance.CurrentQuality.npcMaxCount;
		if(maxNPCs > maxActiveNPC) maxNPCs = maxActiveNPC;
		npcDistance = QualityManager.Instance.CurrentQuality.npcDistance;
	}

	public bool IsSpawnMore(Vector3 position)
	{
		// Refuses when the pool holds more than maxNPCs, or when the point is closer to the player
		// than half of npcDistance (40 when npcDistance is 80), measured with UT.Distance against
		// UT.Sqr of that radius.
		if(npcPool.Count > maxNPCs || UT.Distance(player.position, position) < UT.Sqr(npcDistance * 0.5f))
			return false;
		
		return true;
	}

	public bool IsSpawnBuyer(Vector3 position)
	{
		// Buyers use a tighter no-spawn radius, 0.3 of npcDistance, which is 24 when npcDistance
		// is 80.
		if(UT.Distance(player.position, position) < UT.Sqr(npcDistance * 0.3f))
			return false;
		
		return true;
	}

	public NPCSpawner GetAvailableCustomerSpawner()
	{
		foreach(NPCSpawner spawner in spawners)
			if(spawner.isActiveAndEnabled && spawner.CanSpawnCustomer())
				return spawner;

		return null;
	}
	
	public void SpawnNPCAt(Vector3 position)
	{
		if(npcPool.Count < maxNPCs)
		{
			// The integer Random.Range excludes its upper bound, so every index is valid;
			// instances without an NPC component go straight back to the pool.
			int r = UnityEngine.Random.Range(0, npcs.Length);
			Transform t = npcPool.Spawn(npcs[r]);

			if(t == null) return;

			NPC npc = t.gameObject.GetComponent<NPC>();

			if(npc != null)
				npc.Init(position);
			else
				this.DespawnNPC(t);
		}
	}

	public void DespawnNPC(Transform instance)
	{
		npcPool.Despawn(instance);
	}
	
	private IEnumerator EnableDisableRoutine()
	{
		while(true)
		{
			Vector3 playerPosition = player.transform.position;
			
			for(int i = 0; i < spawners.Length; ++i)
			{
				float distance = UT.Distance(playerPosition, spawners[i].position);

				// Disabled spawners must come inside npcDistance minus 10 before they turn on, and
				// enabled ones turn off only beyond npcDistance; with 80, a spawner between 70 and
				// 80 keeps its state. Each re-enable also hands this manager to the spawner's
				// Enable.
				if(spawners[i].enabled == true)
				{
					if(distance > UT.Sqr(npcDistance))
						spawners[i].enabled = false;
				}
				else
				{
					if(distance < UT.Sqr(npcDistance - 10)) //Make Enable distance 10m less so NPCs don't pop in
					{
						spawners[i].enabled = true;
						spawners[i].Enable(this);
					}
				}
				
			}

			yield return new WaitForSeconds(0.5f);
		}
	}	
}
