using UnityEngine;

/// <summary>
/// One kind of traffic car in CarManager.cars: the prefab and how often it is picked
/// relative to the others.
/// </summary>
[System.Serializable]
public class CarInfo
{
	public GameObject prefab;
	public float chance = 1f;
}
