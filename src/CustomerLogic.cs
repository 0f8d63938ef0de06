/*
 * Links one spawned customer NPC to its CustomerArea and CustomerInfo and handles the player using
 * it. Init registers the record with the area, and OnDespawned undoes that when the pool takes the
 * NPC back. OnUse sends gang-affiliated players to a frighten reaction, named customers to the
 * deal conversation, and unnamed ones to a bark. The conversation callbacks switch the AI's
 * "buyingWeed" memory item and the player's IsDealing flag on and off around the deal.
 */
using dalreno;
using PathologicalGames;
using PixelCrushers.DialogueSystem;
using UnityEngine;

public class CustomerLogic : MonoBehaviour
{
	[HideInInspector]
    public CustomerArea area;

	public NPCCustomer npc;

	public CustomerInfo info;

    private SpawnPool pool;

	public void Init(NPCCustomer npc, CustomerInfo info, CustomerArea area)
	{
		this.npc = npc;
		this.info = info;
		this.area = area;
		// An empty name marks a new customer: it gets generated data and joins the area's unique
		// list before being registered as active.
		if (info.npcName.Length < 1)
		{
			info.GenerateNewData(npc);
            area.AddUnique(info);
		}
        area.AddActive(info.npcName + "_" + info.prefabName, info);
	}

	public void Init(NPCCustomer npc)
	{
		this.npc = npc;
	}

    private void OnSpawned(SpawnPool pool)
    {
        this.pool = pool;
    }

    private void OnDespawned()
    {
        if (area != null)
        {
            // Builds the same key as Init so the active entry is found. RemoveUnique drops the
            // record unless its trust reached 1.
            area.RemoveActive(info.npcName + "_" + info.prefabName);
            area.RemoveUnique(info);
            area = null;
            // A fresh record is assigned, so the pooled object does not carry the old customer's
            // data into its next spawn.
            info = new CustomerInfo();
            npc.ShowMapIcon(false, false);
        }
    }

	public void OnUse(Transform target)
	{
        npc.usable.enabled = false;
        if (Manager.Instance.stoner.PlayerNPC.settings.ownGangName != GanglandManager.GangName.NONE)
        {
            npc.Frighten(Manager.Instance.stoner.PlayerNPC);
        }
        else if (info.npcName.Length > 1)
        {
            DealDialogue.Instance.InitDeal(this);
            LuaFunctions.Instance.deal = true;
            DialogueManager.StartConversation("Game/Deal", target, transform);
        }
        else
        {
            npc.Bark();
            // Roughly an even chance of raising police heat when an unnamed customer is
            // approached.
            if (Random.Range(0f, 1f) > 0.5f)
            {
                GanglandManager.Instance.GetGangInfo(GanglandManager.GangName.POLICE).IncreaseHeat();
            }
        }
	}
	
	void OnConversationStart(Transform actor)
	{
        npc.aiRig.AI.WorkingMemory.SetItem<bool>("buyingWeed", true);
        NPCPlayer player = actor.gameObject.GetComponent<NPCPlayer>();
        if (player != null)
        {
            player.IsDealing = true;
        }
	}

	void OnConversationEnd(Transform actor)
	{
        npc.aiRig.AI.WorkingMemory.SetItem<bool>("buyingWeed", false);
        npc.ShowMapIcon(false, false);
        NPCPlayer player = actor.gameObject.GetComponent<NPCPlayer>();
        if (player != null)
        {
            player.IsDealing = false;
        }
	}
}
