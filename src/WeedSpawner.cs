/*
 * A singleton that keeps the list of growing plants and stores it under the "MJ_" key. Start
 * recreates each saved plant at its saved position. A coroutine then tries every 60 seconds to
 * plant a new random preset inside a random spawn box. WeedPlant calls RemovePlant on harvest, and
 * every change to the list is saved at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeedSpawner : dalreno.Singleton<WeedSpawner>
{
    public BoxCollider[] spawnAreas;
    public WeedInfo[] weedPresets;
    public WeedPlant weedPrefab;


    List<WeedInfo> growingWeed = new List<WeedInfo>();


    void Start()
    {
        List<WeedInfo> savedWeed = ASS.Instance.GetList<WeedInfo>("MJ_", new List<WeedInfo>());
        foreach (WeedInfo weed in savedWeed)
        {
            WeedPlant plant = Instantiate(weedPrefab, weed.position, Quaternion.identity);
            plant.transform.SetParent(transform);
            plant.growOnInit = true;
            plant.Init(weed);
            growingWeed.Add(plant.weed);
        }

        StartCoroutine("PlantNewWeed");
    }

    IEnumerator PlantNewWeed()
    {
        yield return new WaitForSeconds(1f);

        while(true)
        {
            // The cap grows with level: at level 5, counts of 0, 1 or 2 are below 2.5, so up to
            // three plants can exist; at level 1 nothing spawns.
            if(WL.Instance.Level > 1 && growingWeed.Count < WL.Instance.Level / 2f)
            {
                var weed = GetWeedInfo();
                WeedPlant plant = Instantiate(weedPrefab, weed.position, Quaternion.identity);
                plant.transform.SetParent(transform);
                plant.growOnInit = true;
                plant.Init(weed);

                growingWeed.Add(plant.weed);
                OnSave();
            }

            yield return new WaitForSeconds(60f);
        }
    }


    public void RemovePlant(WeedInfo weed)
    {
        growingWeed.Remove(weed);
        OnSave();
    }


    public void OnSave()
    {
        ASS.Instance.SetList<WeedInfo>("MJ_", growingWeed);
    }

    WeedInfo GetWeedInfo()
    {
        WeedInfo preset = weedPresets[Random.Range(0, weedPresets.Length)];
        // A fresh WeedInfo keeps startTime at -1, so Init starts its growth at the current world
        // time.
        WeedInfo weed = new WeedInfo();
        weed.strain = preset.strain;
        weed.weedHarvest = preset.weedHarvest;
        weed.growTime = preset.growTime;
        weed.scale = preset.scale;
        weed.position = GetSpawnPosition();

        return weed;
    }

    Vector3 GetSpawnPosition()
    {
        int count = spawnAreas.Length;
        BoxCollider area = spawnAreas[Random.Range(0, count)];

        float randX = Random.value;
        float randZ = Random.value;
        // The full-vector lerp sets x across the box's width, then z is redrawn on its own and the
        // world y is forced to 0. For example, a center of 0, extents of 5 and randX 0.2 give x =
        // -3.
        Vector3 p = Vector3.Lerp(area.center - area.extents, area.center + area.extents, randX);
        p.z = Mathf.Lerp(area.center.z - area.extents.z, area.center.z + area.extents.z, randZ);
        Vector3 worldP = area.transform.TransformPoint(p);
        worldP.y = 0;

        return worldP;
    }
}
