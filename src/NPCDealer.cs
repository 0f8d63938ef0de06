/*
 * Dealer NPC whose hate rises with each hit and then cools off on a timer.
 */
using UnityEngine;

public class NPCDealer : NPC
{
    public float hate;
    public float coolDownSpeed = 0.01f;
    public float coolDownStartTime = 5;

    private float coolDownTimer;

    public DealerLogic logic;

    private Vector3 originalSpot;

    public override void Awake()
    {
        logic = GetComponent<DealerLogic>();
        base.Awake();
    }

    void Start()
    {
        // Stores the starting position for the AI once, at Start.
        aiRig.AI.WorkingMemory.SetItem<Vector3>("originalPosition", transform.position);
    }

    public override void IncurDamage(NPC attacker, float damage)
    {
        base.IncurDamage(attacker, damage);
        CancelInvoke("CoolDown");
        // Each hit adds 0.1 hate and restarts the cooldown delay.
        hate += 0.1f;
        coolDownTimer = coolDownStartTime;
        if (hate > 0 && attacker != null)
        {
            aiRig.AI.WorkingMemory.SetItem<GameObject>("personOfInterest", attacker.gameObject);
        }
        // With the defaults, ticks start after 5 seconds and repeat every 0.01 seconds; after 500
        // ticks the timer reaches zero, and hate then drops by 0.01 per tick, so one hit's 0.1
        // drains in 10 ticks.
        InvokeRepeating("CoolDown", coolDownStartTime, coolDownSpeed);
    }

    void CoolDown()
    {
        if (hate > 0)
        {
            coolDownTimer -= coolDownSpeed;
            if (coolDownTimer <= 0)
            {
                hate -= coolDownSpeed;
                if (hate <= 0)
                {
                    // Once hate is gone the AI forgets the attacker.
                    aiRig.AI.WorkingMemory.SetItem<GameObject>("personOfInterest", null);
                }
            }
        }
        else
        {
            CancelInvoke("CoolDown");
        }
    }

    public void FollowPlayer(bool follow)
    {
        aiRig.AI.WorkingMemory.SetItem<bool>("follow", follow);
    }


}
