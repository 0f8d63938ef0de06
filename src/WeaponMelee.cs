/*
 * Melee weapon held in the right hand. Setup positions it, makes its collider ignore the holder's
 * body collider and sets the FightSpeed animator parameter. While attack is held, Update turns the
 * player toward the combat target, sets the layer to 0.9 and starts AttackRoutine. That routine
 * enables the collider and fires a random attack trigger every 1/hitsPerSecond seconds, each after
 * the current Attack-tagged state ends. Collisions then call Hit, which damages at most one enemy
 * per swing.
 */
using DarkTonic.MasterAudio;
using RootMotion.FinalIK;
using System.Collections;
using UnityEngine;

public class WeaponMelee : Weapon
{
    [Header("Melee Properties")]
    public string[] animTriggers;
    
    public new Collider collider;
    public string hitFX;

    public float fightSpeed = 1.0f;
    public float hitsPerSecond = 2.0f;

    float fightWeight = 0.9f;
    bool attacking, hit;
    PlaySoundResult sound;

    [Header("Hand Positioning")]
    public Vector3 rightHandPosition;
    public Vector3 weaponRotation;
    public Transform aimIKTransform;

    public override void Setup(NPC npc)
    {
        base.Setup(npc);

        npc.EnableMelee(false);

        collider.enabled = true;
        Physics.IgnoreCollision(npc.bodyCollider, collider);
        // The collider stays disabled until AttackRoutine switches it on.
        collider.enabled = false;

        npc.anim.SetFloat("FightSpeed", fightSpeed);

        this.transform.localPosition = rightHandPosition;
        this.transform.localRotation = Quaternion.Euler(weaponRotation);

        if (npc.ik != null)
        {
            npc.ik.solvers.aim.IKPositionWeight = 0.0f;
            npc.ik.solvers.lookAt.IKPositionWeight = 0.0f;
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

                // After release the layer holds for one second, then fades to zero over 0.5
                // seconds.
                LeanTween.value(gameObject, SetLayerWeight, npc.anim.GetLayerWeight(animLayer), 0f, 0.5f).setDelay(1.0f);
            }
        }
    }

    void AutoAimPlayer()
    {
        if(npc.isPlayer)
        {
            if(npc.combat != null && npc.combat.target != null)
            {
                Vector3 target = npc.combat.target.position;
                // Flattening the height makes LookAt turn the NPC only around the vertical axis.
                target.y = npc.transform.position.y;

                npc.transform.LookAt(target);
            }
        }
    }

    void Attack()
    {
        if (!attacking && npc.anim.GetLayerWeight(animLayer) > fightWeight - 0.1f)
        {
            StopCoroutine("AttackRoutine");
            attacking = true;

            StartCoroutine("AttackRoutine");
        }
    }

    IEnumerator AttackRoutine()
    {
        collider.enabled = true;

        while (attack)
        {
            // Waiting for the Attack-tagged state to end keeps a new trigger from cutting into a
            // swing. With hitsPerSecond 2, swings come at most every 0.5 s plus the remaining
            // animation time.
            while (npc.anim.GetCurrentAnimatorStateInfo(animLayer).IsTag("Attack"))
                yield return new WaitForSeconds(0.01f);

            AttackAction();

            yield return new WaitForSeconds(1f / hitsPerSecond);
        }

        collider.enabled = false;
    }

    void AttackAction()
    {
        if (sound != null)
            sound.ActingVariation.Stop();

        if (npc.isPlayer)
        {
            sound = MasterAudio.PlaySound3DAtTransform("meleeAttack", transform);
        }

        npc.anim.SetTrigger(animTriggers[Random.Range(0, animTriggers.Length)]);

        // Clearing hit lets this new swing deal damage once.
        hit = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        NPC victim = collision.gameObject.GetComponent<NPC>();
 
        Hit(victim);
    }

    void OnTriggerEnter(Collider other)
    {
        NPC victim = other.gameObject.GetComponent<NPC>();
 
        Hit(victim);
    }

    void Hit(NPC victim)
    {
        if (hit)
            return;

        // Damage needs a different NPC from another gang, and only lands while the current state
        // is tagged Attack.
        if (attack && victim != null && victim != npc && victim.settings.ownGangName != npc.settings.ownGangName)
        {
            if (npc.anim.GetCurrentAnimatorStateInfo(animLayer).IsTag("Attack"))
            {
                MasterAudio.PlaySound3DAtTransformAndForget(hitFX, transform);
                victim.GotHit(npc, gameObject.transform.position, maxDamage);
                hit = true;
            }
        }
    }
}
