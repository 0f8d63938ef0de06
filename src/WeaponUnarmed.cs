/*
 * Fist and foot fighting. Setup makes sure the NPC has UnarmedCollider components on its hands and
 * feet, adding them only the first time, and links each to this weapon. While attack is held,
 * Update faces the player toward the target, sets the layer to 0.7 and runs AttackRoutine. That
 * routine picks moves by fightLevel and the NPC's combat setting. Hit damages an enemy by the
 * attacker's combat value. Other contact during an attack state plays the hit sound and spends the
 * swing.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;

public class WeaponUnarmed : Weapon
{
    [Header("Fighting Properties")]
    public int fightLevel = 2;
    public float fightSpeed = 1.0f;
    public float hitsPerSecond = 2.0f;

    /// <summary>
    /// Attack starts only once the layer weight exceeds 0.6.
    /// </summary>
    float fightWeight = 0.7f;
    bool attacking, hit;
    bool hook;
    PlaySoundResult sound;
    PlaySoundResult soundResult;
    public string hitFX;

    public override void Setup(NPC npc)
	{
        base.Setup(npc);
        InitSetup();

        foreach (UnarmedCollider col in npc.unarmedColliders)
        {
            // Each collider is relinked to this weapon on every equip.
            col.SetWeapon(this);
        }
        npc.anim.SetFloat("FightSpeed", fightSpeed);
        if (npc.ik != null)
        {
            npc.ik.solvers.aim.IKPositionWeight = 0.0f;
            npc.ik.solvers.lookAt.IKPositionWeight = 0.0f;
        }
    }

    void InitSetup()
    {
        // Colliders are added only when the list is empty and a body with a left hand exists, so
        // re-equipping reuses the existing four. Left and right receive offsets of opposite sign.
        if (npc.body != null && npc.unarmedColliders.Count < 1 && npc.body.references.leftHand != null)
        {
            npc.unarmedColliders.Add(npc.body.references.leftHand.gameObject.AddComponent<UnarmedCollider>().Setup(npc, new Vector3(0.2f, 0f, 0f), new Vector3(0.8f, 0.3f, 0.3f), false));
            npc.unarmedColliders.Add(npc.body.references.rightHand.gameObject.AddComponent<UnarmedCollider>().Setup(npc, new Vector3(-0.2f, 0f, 0f), new Vector3(0.8f, 0.3f, 0.3f), false));
            npc.unarmedColliders.Add(npc.body.references.leftFoot.gameObject.AddComponent<UnarmedCollider>().Setup(npc, new Vector3(0f, 0.05f, 0f), new Vector3(0.2f, 0.2f, 0.2f), false));
            npc.unarmedColliders.Add(npc.body.references.rightFoot.gameObject.AddComponent<UnarmedCollider>().Setup(npc, new Vector3(0f, -0.05f, -0f), new Vector3(0.2f, 0.2f, 0.2f), false));
        }
    }

    void Update()
	{
        if (npc == null || !isActive)
        {
            return;
        }

        if (attack)
        {
            AutoAimPlayer();

            if (!attacking)
            {
                LeanTween.cancel(gameObject);

                SetLayerWeight(fightWeight);
                Attack();
            }
        }
        else
        {
            if (attacking)
            {
                attacking = false;

                LeanTween.value(gameObject, SetLayerWeight, npc.anim.GetLayerWeight(animLayer), 0f, 0.5f).setDelay(1.0f);
            }
        }
    }

    void Attack()
    {
        if (npc.anim.GetLayerWeight(animLayer) > fightWeight - 0.1f)
        {
            StopCoroutine("AttackRoutine");
            attacking = true;

            StartCoroutine("AttackRoutine");
        }
    }

    void AutoAimPlayer()
    {
        if(npc.isPlayer)
        {
            if(npc.combat != null && npc.combat.target != null)
            {
                Vector3 target = npc.combat.target.position;
                target.y = npc.transform.position.y;

                npc.transform.LookAt(target);
            }
        }
    }

    IEnumerator AttackRoutine()
    {
        //Increasing fight level

        if (npc.settings.combat > 10f)
        {
            // A combat value above 10 lets the random pick include Kick and lets a queued hook
            // play. Above 20, fight animations also run at speed 1.2. Nothing here lowers
            // fightLevel again.
            fightLevel = 3;

            if (npc.settings.combat > 20f)
            {
                npc.anim.SetFloat("FightSpeed", 1.2f);
            }
        }

        //Disable RD colliders
        npc.EnableMelee(true);

       // Moving faster than 0.7 when the attack begins queues a hook as the first move.
       if(npc.rigid.velocity.magnitude > 0.7f)
        {
            hook = true;
        }

        while (attack)
        {
            while (npc.anim.GetCurrentAnimatorStateInfo(animLayer).IsTag("Attack"))
                yield return new WaitForSeconds(0.01f);

            AttackAction();

            // For example, hitsPerSecond 2 waits 0.5 s before the next Attack-state check.
            yield return new WaitForSeconds(1f / hitsPerSecond);
        }

        //Enable RD Colliders
        npc.EnableMelee(false);
    }

    void AttackAction()
    {
        if (sound != null)
            sound.ActingVariation.Stop();

        if (npc.isPlayer)
        {
            sound = MasterAudio.PlaySound3DAtTransform("meleeAttack", npc.transform);
        }

        hit = false;

        // The hook plays only when fightLevel exceeds 2; otherwise the flag stays set for a later
        // attack.
        if (hook && fightLevel > 2)
        {
            npc.anim.SetTrigger("Hook");
            hook = false;
            return;
        }

        // The upper bound is excluded. At level 2 only the two punches occur, level 3 adds Kick,
        // and case 3 is reached only when fightLevel is 4 or more.
        switch (Random.Range(0, fightLevel))
        {
            case 0:
                npc.anim.SetTrigger("PunchRight");
                break;
            case 1:
                npc.anim.SetTrigger("PunchLeft");
                break;
            case 2:
                npc.anim.SetTrigger("Kick");
                break;
            case 3:
                npc.anim.SetTrigger("Hook");
                break;
        }
    }

    public void OnCollisionEnter(Collision collision)
	{
		NPC victim = collision.gameObject.GetComponent<NPC>();
		Hit(victim);
	}

	public void OnTriggerEnter(Collider other)
	{
		NPC victim = other.gameObject.GetComponent<NPC>();
		Hit(victim);
	}

	void Hit(NPC victim)
    {
        if (hit)
            return;

        if (victim != null && victim != npc && victim.settings.ownGangName != npc.settings.ownGangName)
        {
            if (npc.anim.GetCurrentAnimatorStateInfo(animLayer).IsTag("Attack"))
            {
                // A new hit sound starts only if none was requested yet or the previous result
                // reports SoundPlayed.
                if (soundResult == null || soundResult.SoundPlayed)
                    soundResult = MasterAudio.PlaySound3DAtTransform(hitFX, npc.transform);

                // Damage is the attacker's combat setting, not maxDamage.
                victim.GotHit(npc, gameObject.transform.position, npc.settings.combat);
                hit = true;
                return;
            }
        }

        // Contact with anything other than a valid enemy, including no NPC at all, still plays the
        // sound during an attack and marks the swing as used.
        if (npc.anim.GetCurrentAnimatorStateInfo(animLayer).IsTag("Attack") && npc != victim)
        {
            if (soundResult == null || soundResult.SoundPlayed)
                soundResult = MasterAudio.PlaySound3DAtTransform(hitFX, npc.transform);

            hit = true;
        }
    }
}
