/*
 * Civilian customer NPC. It links its CustomerLogic and dialogue name at spawn, loses trust and
 * runs away when hurt or frightened, and raises police heat when it dies. FleeTimeout ends a
 * flight once the attacker is far enough away and enough time has passed. OnDespawned clears the
 * flee state before the base class returns the AI rig.
 */
using System.Collections;
using UnityEngine;
using dalreno;

public class NPCCustomer : NPC
{
    [HideInInspector]
    public CustomerLogic customer;

    public float escapeDistance = 20;
    public float escapeTime = 5;
    public int maxAge = 65;

    private float escapeTimer;

    public override void Awake()
    {
        customer = GetComponent<CustomerLogic>();
        
        base.Awake();
    }

    void Start()
    {
        // Each customer's speed is varied by up to 0.1 either way, so 1.5 becomes a value between
        // 1.4 and 1.6.
        settings.speed = Random.Range(settings.speed - 0.1f, settings.speed + 0.1f);
    }

    public void InitCustomer(Vector3 position, CustomerArea area, CustomerInfo info)
    {
        customer.Init(this, info, area);
        Init(position);
    }

    public override void Init(Vector3 position)
    {
        if (usable != null)
        {
            // Links the logic to this NPC before the base Init resets health and AI memory.
            customer.Init(this);
            usable.enabled = true;
            // The dialogue name is marked as known only when trust is above zero.
            if (customer.info != null && customer.info.npcTrust > 0)
            {
                usable.SetName(customer.info.npcName, true);
            }
            else
            {
                usable.SetName(customer.info != null ? customer.info.npcName : null, false);
            }
        }
        base.Init(position);
    }

    public override void OnAttacked()
    {
        base.OnAttacked();
        if (usable != null)
        {
            usable.enabled = false;
        }
    }

    public override void IncurDamage(NPC attacker, float damage)
    {
        base.IncurDamage(attacker, damage);
       
        // Every hit resets the timer, so the full escapeTime is counted again after each hit.
        escapeTimer = 0;
        StopCoroutine("FleeTimeout");
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine("FleeTimeout");
        }
        if (customer != null)
        {
            // Each hit lowers this customer's trust by one.
            customer.info.npcTrust--;
        }
    }

    public void Frighten(NPC attacker)
    {
        // Flees when unarmed or not aggressive, and always when the attacker belongs to a named
        // gang.
        if (weapon == null || !settings.aggressive|| attacker.settings.ownGangName != GanglandManager.GangName.NONE)
        {
            this.attacker = attacker;
            Flee(attacker);
            StopCoroutine("FleeTimeout");
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("FleeTimeout");
            }
        }
    }

    IEnumerator FleeTimeout()
    {
        if (aiRig.AI.WorkingMemory.GetItem<bool>("flee"))
        {
            // Keeps fleeing while the attacker is near, and in any case until escapeTimer reaches
            // escapeTime; escapeTime 5 gives at least five one-second waits.
            while (attacker != null && UT.Distance(transform.position, attacker.transform.position) < UT.Sqr(escapeDistance) || escapeTimer < escapeTime)
            {
                yield return new WaitForSeconds(1);
                escapeTimer++;
            }

            aiRig.AI.WorkingMemory.SetItem<bool>("flee", false);
            aiRig.AI.WorkingMemory.SetItem<GameObject>("personOfInterest", null);
            aiRig.AI.WorkingMemory.SetItem<float>("moveSpeed", settings.speed);
            attacker = null;
        }
    }

    public override void OnDespawned()
    {
        aiRig.AI.WorkingMemory.SetItem<bool>("flee", false);
        aiRig.AI.WorkingMemory.SetItem<GameObject>("personOfInterest", null);
        aiRig.AI.WorkingMemory.SetItem<float>("moveSpeed", settings.speed);
        base.OnDespawned();
    }

    public override void OnDie()
    {
        base.OnDie();

        GanglandManager.Instance.GetGangInfo(GanglandManager.GangName.POLICE).IncreaseHeat();
        if (usable != null)
        {
            usable.enabled = false;
        }
    }

}
