/*
 * Keeps track of the hired crew. On start it reads each entry's saved owned flag and health and
 * re-spawns owned members as protectors following the player. It writes the same two values back
 * after every hire, death or explicit save. Hired NPCs also take on the player's gang whenever
 * OnGangChanged is called.
 */
using UnityEngine;
using System.Collections;

public class CrewInventory : dalreno.Singleton<CrewInventory> 
{
    public CrewItem[] crewInventory;

    void Start()
    {
        foreach (CrewItem crew in crewInventory)
        {
            // Each entry is saved under "Crew_" plus its prefab name as the pair [owned, health],
            // and the default passed in is [0, 0].
            int[] crewStats = ASS.Instance.GetArray<int>("Crew_"+crew.crewPrefab.name, new int[2]);
            crew.owned = crewStats[0];
            if (crew.owned > 0)
            {
                HireCrew(crew);
                // StartCoroutine runs SetBoss up to its first yield at once, so npc is already
                // assigned here. The saved health therefore overwrites the spawned value before
                // the end-of-frame save.
                crew.npc.Health = crewStats[1];
            }
        }
    }

    public void HireCrew(CrewItem crewItem)
    {
        StartCoroutine("SetBoss", crewItem);
    }

    IEnumerator SetBoss(CrewItem crewItem)
    {
        GameObject crewObj = GameObject.Instantiate(crewItem.crewPrefab);
        crewObj.name = crewItem.crewPrefab.name;
        crewObj.SetActive(true);

        NPCHired crewNPC = crewObj.GetComponent<NPCHired>();

        if (crewNPC != null)
        {
            crewNPC.Init(crewItem.transform.position);
            crewItem.npc = crewNPC;

            crewItem.owned = 1;

            // Waiting until the end of the frame gives the new object a frame before it is told to
            // follow the player and before the save runs.
            yield return new WaitForEndOfFrame();

            crewNPC.FollowLeader(NPCGangster.FollowType.Protect, Manager.Instance.stoner.gameObject, crewItem.followDistance);

            OnSave();
        }
    }

    public void CrewDead(CrewItem crewItem)
    {

        foreach (CrewItem crew in crewInventory)
        {
            // Entries are matched by prefab name, so every entry sharing that prefab is marked
            // unowned.
            if (crew.crewPrefab.name == crewItem.crewPrefab.name)
            {
                crew.owned = 0;
            }
        }

        OnSave();
    }

    public void OnSave()
    {
        for (int i = 0; i < crewInventory.Length; i++)
        {
            CrewItem crew = crewInventory[i];
            // Health is stored through an int cast, so any fractional part is dropped. An entry
            // without a spawned NPC saves health as 0.
            int[] crewStats = new int[2] { crew.owned, 0 };
            if (crew.npc != null)
                crewStats[1] = (int)crew.npc.Health;

            ASS.Instance.SetIntArray("Crew_"+crew.crewPrefab.name, crewStats);
        }
    }

    public void OnGangChanged()
    {
        GanglandManager.GangName gangName = Manager.Instance.stoner.PlayerNPC.settings.ownGangName;

        foreach (CrewItem crew in crewInventory)
        {
            if (crew.npc != null)
                crew.npc.settings.ownGangName = gangName;
        }
    }

}
