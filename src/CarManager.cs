using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// Traffic: once a second it returns cars beyond the tier's carDistance to the pool and, while
/// fewer than carMaxCount are out, spawns one (a weighted pick from cars) at a random spawn point
/// that is within carDistance but not closer than half of it. Disabling clears the traffic.
/// </summary>
public class CarManager : dalreno.Singleton<CarManager>
{
    public CarInfo[] cars = new CarInfo[0];
    /// <summary>
    /// Whether cars can be used (Usable of type Car).
    /// </summary>
    public bool drivable = true;
    public string poolName = "Cars";
    public Transform[] spawnPoints = new Transform[0];

    SpawnPool pool;
    List<Transform> traffic = new List<Transform>();

    void OnEnable()
    {
        InvokeRepeating("UpdateTraffic", 0.5f, 1f);
    }

    void OnDisable()
    {
        CancelInvoke("UpdateTraffic");
        if (!pool)
        {
            return;
        }
        foreach (Transform car in traffic)
        {
            if (car != null && car.gameObject.activeSelf)
            {
                pool.Despawn(car);
            }
        }
        traffic.Clear();
    }

    void UpdateTraffic()
    {
        if (pool == null && !PoolManager.Pools.TryGetValue(poolName, out pool))
        {
            pool = PoolManager.Pools.Create(poolName);
        }
        QualitySetting quality = QualityManager.Instance.CurrentQuality;
        Vector3 player = QualityManager.Instance.Player.position;
        float far = UT.Sqr(quality.carDistance);

        // A car the player drives is where the player is, so it is never the one that is too far.
        for (int i = traffic.Count - 1; i >= 0; i--)
        {
            Transform car = traffic[i];
            if (car == null || !car.gameObject.activeSelf)
            {
                traffic.RemoveAt(i);
            }
            else if (UT.Distance(car.position, player) > far)
            {
                pool.Despawn(car);
                traffic.RemoveAt(i);
            }
        }

        if (traffic.Count >= quality.carMaxCount || cars.Length == 0 || spawnPoints.Length == 0)
        {
            return;
        }
        Transform point = spawnPoints[Random.Range(0, spawnPoints.Length)];
        // A point still taken by a car that has not driven off waits for another turn.
        foreach (Transform car in traffic)
        {
            if (UT.Distance(car.position, point.position) < UT.Sqr(5f))
            {
                return;
            }
        }
        // Squared distances: a quarter of far is half of carDistance.
        float distance = UT.Distance(point.position, player);
        if (distance <= far && distance >= far * 0.25f)
        {
            Transform car = pool.Spawn(PickCar().prefab, point.position, point.rotation);
            if (car != null)
            {
                traffic.Add(car);
            }
        }
    }

    CarInfo PickCar()
    {
        float total = 0;
        foreach (CarInfo car in cars)
        {
            total += car.chance;
        }
        float pick = Random.Range(0f, total);
        foreach (CarInfo car in cars)
        {
            pick -= car.chance;
            if (pick < 0)
            {
                return car;
            }
        }
        return cars[cars.Length - 1];
    }
}
