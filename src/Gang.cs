/*
 * Tracks how much one gang hates each other gang. GangRelations keeps a base and a current hatred
 * per gang. Gang indexes its inspector array by gang name in Awake, raises hatred when its members
 * are attacked or when heat rises, and runs a coroutine that lowers raised hatred toward base by
 * 0.001 each second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-gang hatred pair. A currentHatred of -1 means it is not set yet, and the first Hatred read
/// or write copies baseHatred in.
/// </summary>
[System.Serializable]
public class GangRelations
{
    public GanglandManager.GangName gangName;
    public float baseHatred;
    public float currentHatred = -1;

    [HideInInspector]
    public float lastAttacked;
    public float Hatred
    {
        get
        {
            if (currentHatred == -1)
            {
                currentHatred = baseHatred;
            }
            return  this.currentHatred;
        }
        set
        {
            if (currentHatred == -1)
            {
                currentHatred = baseHatred;
            }
            this.currentHatred = value;
        }
    }
}


public class Gang : MonoBehaviour {
    public GanglandManager.GangName gangName;
    public GangRelations[] rivalGangs;
    public Dictionary<GanglandManager.GangName, GangRelations> rivalDic = new Dictionary<GanglandManager.GangName, GangRelations>();

    private void Awake()
    {
        // Dictionary.Add throws if rivalGangs lists the same gang twice.
        foreach (GangRelations gang in rivalGangs)
        {
            rivalDic.Add(gang.gangName, gang);
        }
    }

	private void Start()
	{
        StartCoroutine("HatredDecrease");
	}

    IEnumerator HatredDecrease()
    {
        while (true)
        {
            foreach (KeyValuePair<GanglandManager.GangName, GangRelations> gang in rivalDic)
            {
                // Only hatred above base decays, so a value set below base, such as 0 from
                // ClearPlayerHeat, stays there. The last step can undershoot: base 1.0 and hatred
                // 1.0005 end at 0.9995.
                if (gang.Value.Hatred > gang.Value.baseHatred)
                {
                    gang.Value.Hatred -= 0.001f;
                }
            }
            yield return new WaitForSeconds(1);
        }
        
    }

    public void Init()
    {
        // Rebuilds the dictionary from rivalGangs only, so entries added later by the Increase
        // methods are dropped.
        Dictionary<GanglandManager.GangName, GangRelations> rivalDic = new Dictionary<GanglandManager.GangName, GangRelations>();
        foreach (GangRelations gang in rivalGangs)
        {
            rivalDic.Add(gang.gangName, gang);
        }
        this.rivalDic = rivalDic;
    }

    /// <summary>
    /// True only when both gangs have entries and possibleGang is hated strictly more. Equal hatred
    /// or a missing entry gives false.
    /// </summary>
    public bool IsMoreHated(GanglandManager.GangName currentGang, GanglandManager.GangName possibleGang)
    {
        GangRelations currentRelations = null;
        rivalDic.TryGetValue(currentGang, out currentRelations);
        GangRelations possibleRelations = null;
        rivalDic.TryGetValue(possibleGang, out possibleRelations);
        if (currentRelations != null && possibleRelations != null && currentRelations.Hatred < possibleRelations.Hatred)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Sets hatred to at least 1.5 and never lowers it. A new entry starts with baseHatred 0, so
    /// the coroutine decays it back toward 0.
    /// </summary>
    public void IncreaseBaseHatred(NPC attacker)
    {
        if (gangName == GanglandManager.GangName.NONE || attacker.settings.ownGangName == GanglandManager.GangName.NONE)
        {
            return;
        }
        GangRelations relations = null;
        rivalDic.TryGetValue(attacker.settings.ownGangName, out relations);
        if (relations != null)
        {
            if (relations.Hatred < 1.5f)
            {
                relations.Hatred = 1.5f;
            }
        }
        else
        {
            GangRelations gangRelations = new GangRelations();
            gangRelations.gangName = attacker.settings.ownGangName;
            gangRelations.Hatred = 1.5f;
            rivalDic.Add(gangRelations.gangName, gangRelations);
        }
    }

    /// <summary>
    /// Example: hatred 0.4 is lifted to 1, then 0.01 is added, giving 1.01, the same value a new
    /// entry starts with.
    /// </summary>
    public void IncreaseHatred(NPC attacker)
    {
        if (gangName == GanglandManager.GangName.NONE || attacker.settings.ownGangName == GanglandManager.GangName.NONE)
        {
            return;
        }
        GangRelations relations = null;
        rivalDic.TryGetValue(attacker.settings.ownGangName, out relations);
        if (relations != null)
        {
            if (relations.Hatred < 1)
            {
                relations.Hatred = 1;
            }
            relations.Hatred += 0.01f;
        }
        else
        {
            GangRelations gangRelations = new GangRelations();
            gangRelations.gangName = attacker.settings.ownGangName;
            gangRelations.Hatred = 1.01f;
            rivalDic.Add(gangRelations.gangName, gangRelations);
        }
    }

    /// <summary>
    /// Each call adds 0.2 toward the player, with no upper limit. Gangs of NONE are skipped.
    /// </summary>
    public void IncreaseHeat()
    {
        if (gangName == GanglandManager.GangName.NONE)
        {            
            return;
        }
        GangRelations gangRelations = null;
        rivalDic.TryGetValue(GanglandManager.GangName.PLAYER, out gangRelations);
        if (gangRelations != null)
        {
            gangRelations.Hatred += 0.2f;
        }
        else
        {
            gangRelations = new GangRelations();
            gangRelations.gangName = GanglandManager.GangName.PLAYER;
            gangRelations.Hatred = 0.2f;
            rivalDic.Add(gangRelations.gangName, gangRelations);
        }
    }

    /// <summary>
    /// Sets hatred to 0, not to base. Because decay only lowers values, it stays at 0 until raised
    /// again.
    /// </summary>
    public void ClearPlayerHeat()
    {
        GangRelations playerRelations = null;
        rivalDic.TryGetValue(GanglandManager.GangName.PLAYER, out playerRelations);
        if (playerRelations != null)
        {
            playerRelations.Hatred = 0f;
        }
    }

    /// <summary>
    /// Empties only the dictionary; rivalGangs is untouched, so Init can restore the inspector
    /// entries.
    /// </summary>
    public void ClearAllHate()
    {
        rivalDic = new Dictionary<GanglandManager.GangName, GangRelations>();
    }
}
