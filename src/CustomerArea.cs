/*
 * Spawns customer NPCs while a StonerController is inside this area's trigger collider. Start
 * takes the shared spawn pool and spawner from CustomerManager, gives each special-customer prefab
 * a pool, and reloads the saved unique customers. Entering the trigger starts SpawnRoutine, which
 * picks a record with ChooseCustomer and spawns it at a free spawner point. Leaving stops the
 * routine and saves the unique list. CustomerLogic keeps the active set current through AddActive
 * and RemoveActive, keyed by npcName + "_" + prefabName, and those counts limit how many customers
 * spawn.
 */
using dalreno;
using DMM;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomerArea : MonoBehaviour
{
	public int areaLevel = 0;

	public int spawnRate = 3;

	public int maxCustomerCount = 5;

	public int maxUniqueCustomers = 10;

	public int maxPrice = 25;

	public int maxPricePercent = 10;

	public int marketQuantity = 2;

	public float trustMagnifier = 1f;

	public Collider zoneCollider;

	/// <summary>
	/// Floor that ChooseCustomer compares against when deciding whether to pick a special customer.
	/// </summary>
	public int minSpecialCustomers;

	public bool active;

	public GameObject[] specialCustomers;

	public Dictionary<string, GameObject> specialCustomerDic;

	private SpawnerManager spawner;

	/// <summary>
	/// Customers that persist between visits, saved under "Customers_" plus this GameObject's name.
	/// </summary>
	private List<CustomerInfo> uniqueCustomerList;

	/// <summary>
	/// Customers currently spawned from this area, keyed by npcName + "_" + prefabName.
	/// </summary>
	private Dictionary<string, CustomerInfo> activeCustomerDic;

	private SpawnPool pool;

	private DMMapIcon mapIcon;

	public void Start()
	{
		pool = CustomerManager.Instance.pool;
		spawner = CustomerManager.Instance.spawner;
		mapIcon = gameObject.GetComponent<DMMapIcon>();
		// Runs after pool is assigned because CreatePrefabPools registers into it.
		CreatePrefabPools(specialCustomers);
		LoadAreaData();
	}

	private void LoadAreaData()
	{
		specialCustomerDic = new Dictionary<string, GameObject>();
		foreach (GameObject specialCustomer in specialCustomers)
		{
			// Dictionary.Add throws if two special prefabs share a name.
			specialCustomerDic.Add(specialCustomer.name, specialCustomer);
		}
		// With no saved entry, an empty list is the default, so a first visit starts with no
		// returning customers.
		uniqueCustomerList = ASS.Instance.GetList("Customers_" + name, new List<CustomerInfo>());
		// Walks backwards because RemoveUnique may delete the current element. Only records with
		// npcTrust of 1 or more survive a reload.
		for (int i = uniqueCustomerList.Count - 1; i >= 0; i--)
		{
			RemoveUnique(uniqueCustomerList[i]);
		}
		activeCustomerDic = new Dictionary<string, CustomerInfo>();
	}

	private void CreatePrefabPools(GameObject[] npcs)
	{
		for (int i = 0; i < npcs.Length; i++)
		{
			PrefabPool prefabPool = new PrefabPool(npcs[i].transform);
			prefabPool.preloadAmount = 1;
			// Each special prefab gets a pool limited to one instance.
			prefabPool.limitInstances = true;
			prefabPool.limitAmount = 1;
			pool.CreatePrefabPool(prefabPool);
		}
	}

	private void SaveAreaData()
	{
		ASS.Instance.SetList("Customers_" + name, uniqueCustomerList);
	}

	public void AddUnique(CustomerInfo customer)
	{
		uniqueCustomerList.Add(customer);
	}

	public void RemoveUnique(CustomerInfo customer)
	{
		// Records that never reached trust 1 are forgotten. Trusted ones stay and can return
		// through GetExistingCustomer.
		if (customer.npcTrust < 1)
		{
			uniqueCustomerList.Remove(customer);
		}
	}

	public bool IsActive(string name)
	{
		return activeCustomerDic.ContainsKey(name);
	}

	public void AddActive(string name, CustomerInfo info)
	{
		// A duplicate key is ignored rather than throwing.
		if (!IsActive(name))
		{
			activeCustomerDic.Add(name, info);
		}
	}

	public void RemoveActive(string name)
	{
		if (IsActive(name))
		{
			activeCustomerDic.Remove(name);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		StonerController stoner = other.GetComponent<StonerController>();
		if (stoner != null)
		{
			// The coroutine is started by its string name so that StopCoroutine with the same
			// string can end it on exit.
			StartCoroutine("SpawnRoutine");
			active = true;
			CustomerManager.Instance.activeAreas.Add(this);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		StonerController stoner = other.GetComponent<StonerController>();
		if (stoner != null)
		{
			StopCoroutine("SpawnRoutine");
			SaveAreaData();
			active = false;
			CustomerManager.Instance.activeAreas.Remove(this);
		}
	}

	private IEnumerator SpawnRoutine()
	{
		yield return new WaitForSeconds(1f);
		float oldAreaDecrement = 1f;
		while (true)
		{
			// Once the player's level passes areaLevel, the factor stays at 0.4 for the rest of
			// this run of the routine.
			if (WL.Instance.Level > areaLevel)
			{
				oldAreaDecrement = 0.4f;
			}
			// With maxCustomerCount 5 and factor 1, the threshold is (int)2.5 = 2. Below 2 active
			// customers it waits spawnRate (3 s), otherwise only 0.1 s. At factor 0.4 the
			// threshold is 1 and the wait is 3 / 0.4 = 7.5 s.
			if (activeCustomerDic.Count < (int)(maxCustomerCount * oldAreaDecrement * 0.5f))
			{
				yield return new WaitForSeconds(spawnRate / oldAreaDecrement);
			}
			else
			{
				yield return new WaitForSeconds(0.1f);
			}
			// The cap is (int)(5 * 0.4) = 2 active customers in an outgrown area, 5 otherwise, and
			// never more than maxUniqueCustomers.
			if (activeCustomerDic.Count < (int)(maxCustomerCount * oldAreaDecrement) && activeCustomerDic.Count < maxUniqueCustomers)
			{
				NPCSpawner availableCustomerSpawner = spawner.GetAvailableCustomerSpawner();
				if (availableCustomerSpawner != null)
				{
					// ChooseCustomer can return null, and SpawnCustomer then does nothing.
					SpawnCustomer(availableCustomerSpawner.position, ChooseCustomer());
				}
			}
		}
	}

	private void SpawnCustomer(Vector3 position, CustomerInfo info)
	{
		if (info == null)
		{
			return;
		}
		if (info.isSpecial)
		{
			// The indexer throws KeyNotFoundException if prefabName is not a special prefab's
			// name.
			Transform special = pool.Spawn(specialCustomerDic[info.prefabName]);
			if (special != null)
			{
				NPCCustomer specialCustomer = special.GetComponent<NPCCustomer>();
				if (specialCustomer != null)
				{
					specialCustomer.InitCustomer(position, this, info);
				}
			}
			return;
		}
		Transform instance = spawner.npcPool.Spawn(spawner.npcDic[info.prefabName]);
		if (instance != null)
		{
			NPCCustomer customer = instance.GetComponent<NPCCustomer>();
			if (customer != null)
			{
				customer.InitCustomer(position, this, info);
			}
			// Returning customers that have built some trust get their map icon shown.
			if (info.npcTrust > 0)
			{
				customer.ShowMapIcon(true, false);
			}
		}
	}

	public CustomerInfo ChooseCustomer()
	{
		// Once more unique customers are stored than allowed, only returning customers are chosen.
		if (uniqueCustomerList.Count > maxUniqueCustomers)
		{
			return GetExistingCustomer();
		}
		// Otherwise there is a 30% chance of a returning customer, when any exist.
		if (Random.Range(0f, 1f) < 0.3f && uniqueCustomerList.Count > 0)
		{
			return GetExistingCustomer();
		}
		int specialCount = 0;
		foreach (CustomerInfo uniqueCustomer in uniqueCustomerList)
		{
			if (uniqueCustomer.isSpecial)
			{
				specialCount++;
			}
		}
		// Example: maxUniqueCustomers 10, 8 stored of which 1 is special, so 10 - 8 + 1 = 3. With
		// minSpecialCustomers 2 that is above the floor, so a generic NPC is chosen 70% of the
		// time. At or below the floor a special one is always chosen, unless no specials exist.
		if (specialCustomers.Length == 0 || (maxUniqueCustomers - uniqueCustomerList.Count + specialCount > minSpecialCustomers && Random.Range(0f, 1f) < 0.7f))
		{
			return new CustomerInfo
			{
				prefabName = spawner.npcs[Random.Range(0, spawner.npcs.Length)].name,
				isSpecial = false
			};
		}
		return new CustomerInfo
		{
			prefabName = specialCustomers[Random.Range(0, specialCustomers.Length)].name,
			isSpecial = true
		};
	}

	private CustomerInfo GetExistingCustomer()
	{
		int attempts = 0;
		// Draws up to 6 times (first pick plus 5 retries) for a record that is not active and
		// whose cooldown has passed. The last pick is still returned if it is not active, even
		// when its cooldown has not passed, and null is returned if it is active.
		CustomerInfo customerInfo = uniqueCustomerList[Random.Range(0, uniqueCustomerList.Count)];
		while ((!EnoughTimePassed(customerInfo) || IsActive(customerInfo.npcName + "_" + customerInfo.prefabName)) && attempts < 5)
		{
			customerInfo = uniqueCustomerList[Random.Range(0, uniqueCustomerList.Count)];
			attempts++;
		}
		if (!IsActive(customerInfo.npcName + "_" + customerInfo.prefabName))
		{
			return customerInfo;
		}
		return null;
	}

	private bool EnoughTimePassed(CustomerInfo info)
	{
		// A lastDeal of 0 marks a customer who has never dealt.
		if (info.lastDeal == 0f)
		{
			return true;
		}
		// The cooldown is more than 60 in TM.Instance.TimeWorld's units since the last deal.
		return TM.Instance.TimeWorld - info.lastDeal > 60f;
	}
}
