/*
 * Opens a spawn pool for customers and switches on customer areas as the player's level allows:
 * once at start, and again on every level-up event.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class CustomerManager : dalreno.Singleton<CustomerManager> {
    public string poolName;
    [HideInInspector]
    public SpawnPool pool;
    public SpawnerManager spawner;
    public CustomerArea[] areas;
    public List<CustomerArea> activeAreas = new List<CustomerArea>();

    void Awake() {
        pool = PoolManager.Pools.Create(poolName);
    }

    void Start() {
        EnableAreas(WL.Instance.Level);
    }

    void OnEnable() {
        WL.Instance.onLevelUp += EnableAreas;
    }

    void OnDisable() {
        WL.Instance.onLevelUp -= EnableAreas;
    }

    public bool IsAreaActive {
        get {
            return activeAreas.Count > 0;
        }
    }

    /// <summary>
    /// This only activates areas and never deactivates them, so an area with areaLevel 3 turns on
    /// at level 3 or above and then stays on.
    /// </summary>
    public void EnableAreas(int level) {
        foreach(CustomerArea area in areas) {
            if(area.areaLevel <= level) {
                area.gameObject.SetActive(true);
            }
        }
    }
}
