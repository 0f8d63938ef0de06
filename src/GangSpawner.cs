/*
 * Keeps a population of pooled gang NPCs topped up around this object's waypoint set. Start finds
 * or creates the named spawn pool, reads the waypoints and calls SpawnGangsters, which also runs
 * on every level-up event and restarts SpawnRoutine once the level reaches this spawner's level.
 * Each round of SpawnRoutine takes unused waypoints from GetSpawnPosition and asks SpawnAt to
 * place a group at each one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RAIN.Core;
using RAIN.Navigation.Waypoints;
using PathologicalGames;
using dalreno;

public class GangSpawner : MonoBehaviour
{
    public string poolName;
    public GameObject[] npcs;
    public int totalNumber = 10;
    public int groupSize = 1;
    public float respawnTime = 5;
    /// <summary>
    /// Indices into waypoints already picked this round; they are cleared after each round so every
    /// waypoint can be picked again.
    /// </summary>
    private List<int> usedWaypoints = new List<int>();
    private WaypointRig wayRig;
    private SpawnPool npcPool;
    private IList<Waypoint> waypoints;
    private Waypoint lastWaypoint;
    /// <summary>
    /// True only during the first round, when SpawnAt skips its count and distance checks.
    /// </summary>
    private bool preSpawn = true;
    private List<NPCGangster> gangsterList = new List<NPCGangster>();
    public int level;
    
    [HideInInspector]
    public Transform player;
    
    private void OnEnable()
    {
        WL.Instance.onLevelUp += SpawnGangsters;
    }
    
    private void OnDisable()
    {
        WL.Instance.onLevelUp -= SpawnGangsters;   
    }
    
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        PoolManager.Pools.TryGetValue(poolName, out npcPool);
        if (npcPool == null)
        {
            npcPool = PoolManager.Pools.Create(poolName);
        }
        wayRig = GetComponent<WaypointRig>();
        waypoints = wayRig.WaypointSet.Waypoints;
        SpawnGangsters(WL.Instance.Level);
    }
    
    void SpawnGangsters(int curLevel)
    {
        if (npcs.Length > 0 && curLevel >= level)
        {
            // A coroutine started by name can be stopped by name, so a repeat level-up restarts
            // the routine instead of running a second copy.
            StopCoroutine("SpawnRoutine");
            StartCoroutine("SpawnRoutine");
        }
    }
    
    IEnumerator SpawnRoutine()
    {
        while (true)
        {
            // Also ends once every waypoint has been tried, so a round finishes even when SpawnAt
            // refuses every spawn.
            while (gangsterList.Count < totalNumber && usedWaypoints.Count < waypoints.Count)
            {
                GetSpawnPosition();
                
                Vector3 spawnPos = lastWaypoint.Position;
                for (int i = 0; i < groupSize; i++)
                {
                    SpawnAt(spawnPos);
                    yield return new WaitForSeconds(0.05f);
                    // Group members stand one unit apart along world Z: with groupSize 3 at
                    // (5,0,5) they go to (5,0,5), (5,0,6) and (5,0,7).
                    spawnPos += Vector3.forward;
                }
            }
            //throttle with time
            preSpawn = false;
            usedWaypoints.Clear();
            yield return new WaitForSeconds(respawnTime);
        }
    }
    
    void GetSpawnPosition()
    {
        int ran = Random.Range(0, waypoints.Count);
        // Rerolls until it draws an unused index; SpawnRoutine only calls this while at least one
        // index is still free.
        while (usedWaypoints.Contains(ran))
        {
            ran = Random.Range(0, waypoints.Count);
        }
        usedWaypoints.Add(ran);
        lastWaypoint = waypoints[ran];
    }
    
    public void SpawnAt(Vector3 position)
    {
        // After the first round, spawns only below totalNumber and only where IsWithinDistance is
        // false for npcDistance minus 10.
        if ((gangsterList.Count < totalNumber && !QualityManager.Instance.IsWithinDistance(position, QualityManager.Instance.CurrentQuality.npcDistance - 10)) || preSpawn)
        {
        
            Transform gangster = npcPool.Spawn(npcs[Random.Range(0, npcs.Length)]);
            gangster.GetComponent<NPCGangster>().Init(this, position, this.name);
            gangster.GetComponent<NPCSDN>().InitSim(position, this.name);
        }
    }
    
    public void RegisterGangster(NPCGangster gangster)
    {
        gangsterList.Add(gangster);
    }
    
    public void UnRegisterGangster(NPCGangster gangster)
    {
        gangsterList.Remove(gangster);
    }
    
    
}
