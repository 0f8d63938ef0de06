/*
 * Shared base for every pedestrian, gangster, dealer and police character: it wires the body,
 * animator, nav agent, collider, dialogue and map-icon components, and drives a RAIN AI rig
 * through named working-memory items. Init is the respawn entry point: it takes an AI rig (from
 * AIPool when useAIPool is set), moves the body with the agent off, restores the icon and health,
 * and clears AI memory. Damage comes in through GotHit, GotShot and GotHitCar and passes through
 * the Health setter, which is capped at full health and updates the animator's injury layer. A
 * character whose health drops below zero runs OnDie once, then DespawnRoutine returns it to its
 * pool or destroys it once it is far enough away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RootMotion.FinalIK;
using RAIN.Entities;
using PathologicalGames;
using DMM;
using DarkTonic.MasterAudio;
using dalreno;

[RequireComponent(typeof(Body))]
public class NPC : MonoBehaviour
{
    public bool isPlayer;
    public bool useAIPool;
    public AIType aiType;
    public NPCSettings settings;

    //AI Comps
    [HideInInspector]
    public RAIN.Core.AIRig aiRig;
    [HideInInspector]
    public EntityRig entityRig;
    [HideInInspector]
    public Animator anim;
    [HideInInspector]
    public NavMeshAgent agent;
    [HideInInspector]
    public PixelCrushers.DialogueSystem.BarkStarter bark;
    [HideInInspector]
    public PixelCrushers.DialogueSystem.Usable usable;
    [HideInInspector]
    public DMMapIcon mapIcon;
    [HideInInspector]
    public CapsuleCollider bodyCollider;
    [HideInInspector]
    public BipedIK ik;
    [HideInInspector]
    public List<UnarmedCollider> unarmedColliders = new List<UnarmedCollider>();
    [HideInInspector]
    public Combat combat;
    [HideInInspector]
    public Weapon weapon;
    [HideInInspector]
    public Body body;
    private GameObject currentTarget;
    private bool dead;
    [HideInInspector]
    public Rigidbody rigid;
    public bool invisible;
    /// <summary>
    /// Pool this instance came from, set in OnSpawned; when it is null, DespawnRoutine destroys the
    /// object instead.
    /// </summary>
    private SpawnPool pool;
    private string aiName;
    /// <summary>
    /// Single direct attacker; GetTarget picks it before any other candidate.
    /// </summary>
    public NPC attacker;
    /// <summary>
    /// Crew members who joined a fight; SetCrewAttacker keeps each one in the list only once.
    /// </summary>
    private List<NPC> attackerList = new List<NPC>();

    /// <summary>
    /// Icon settings read in Awake, and updated by ShowIcon, so that Init can restore them after
    /// HideIcon has cleared the icon on death.
    /// </summary>
    private bool visibleOnDisable;
    private bool enabledOnSpawn;

    public enum AIType
    {
        CustomerAI,
        GangsterAI,
        DealerAI,
        BossAI,
        PoliceAI,
        HookerAI
    }

    public virtual void Awake()
    {
        aiName = aiType.ToString();
        body = GetComponent<Body>();
        anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        rigid = GetComponent<Rigidbody>();
        bodyCollider = GetComponent<CapsuleCollider>();

        // Pooled characters get their AI rig from AIPool in Init instead of from a child object.
        if (!useAIPool)
        {
            aiRig = gameObject.GetComponentInChildren<RAIN.Core.AIRig>();
            entityRig = gameObject.GetComponentInChildren<EntityRig>();
        }
        mapIcon = gameObject.GetComponent<DMMapIcon>();
        if (mapIcon)
        {
            mapIcon.rotateWithMap = false;
            mapIcon.scaleWithZoom = false;

            visibleOnDisable = mapIcon.visibleOnDisable;
            enabledOnSpawn = mapIcon.enabled;
        }
        ik = GetComponent<BipedIK>();
        
        combat = GetComponent<Combat>();
        if (!isPlayer)
        {
            gameObject.GetComponent<SetupBody>().Setup(this);
        }
        if (body)
        {
            gameObject.AddComponent<PixelCrushers.DialogueSystem.Barkable>();
        }
        bark = gameObject.GetComponent<PixelCrushers.DialogueSystem.BarkStarter>();
        usable = GetComponent<PixelCrushers.DialogueSystem.Usable>();
    }
    
    public virtual void Start()
    {
        ResetAIMemory();
    }

    public virtual void Init(Vector3 position)
    {
        // Stops coroutines left over from a previous life, such as DespawnRoutine or SetCollider.
        StopAllCoroutines();

        if (useAIPool)
        {
            aiRig = AIPool.Instance.GetAI(transform, aiName);
            entityRig = aiRig.gameObject.GetComponent<EntityRig>();
        }
        
        if (entityRig)
        {
            entityRig.Entity.Form = gameObject;
            entityRig.Entity.IsActive = true;
        }

        #region disable - move - enable
        // The agent is turned off while the transform moves, so it is placed at the new position
        // when turned back on rather than keeping its old one.
        if (agent != null)
        {
            agent.enabled = false;
        }
        transform.position = position;
        if (agent != null)
        {
            agent.enabled = true;
        }
        #endregion

        #region map icon
        if (mapIcon != null)
        {
            mapIcon.visibleOnDisable = visibleOnDisable;
            mapIcon.enabled = enabledOnSpawn;
        }
        #endregion

        // Sets remaining health back to full through the setter, which also clears the injury
        // layer weight.
        Health = settings.health;
        ResetAIMemory();
        // Stands the capsule upright again along Y, undoing the lying pose that SetCollider
        // applies after a death.
        bodyCollider.direction = 1;
        bodyCollider.center = new Vector3(0, 1.44f, 0);
        bodyCollider.radius = 0.4f;
        bodyCollider.height = 2.8f;
    }

    private void ResetAIMemory()
    {
        // Without an AI rig, only the dead flag, the animator and the attacker are reset.
        if (aiRig == null)
        {
            SetDead(false);
            SetAttacker(null);
            return;
        }
        aiRig.AI.WorkingMemory.SetItem<string>("waypointNetwork", settings.waypointNetwork);
        aiRig.AI.WorkingMemory.SetItem<float>("moveSpeed", settings.speed);
        aiRig.AI.WorkingMemory.RemoveItem("targetPath");

        aiRig.AI.WorkingMemory.RemoveItem("attacker");
        aiRig.AI.WorkingMemory.RemoveItem("target");
        aiRig.AI.WorkingMemory.RemoveItem("pointOfInterest");
        aiRig.AI.WorkingMemory.RemoveItem("personOfInterest");
        aiRig.AI.WorkingMemory.RemoveItem("followTarget");
        aiRig.AI.WorkingMemory.SetItem<bool>("down", false);
        aiRig.AI.WorkingMemory.SetItem<bool>("flee", false);

        if (weapon != null)
        {
            // Aim scales with the weapon's target speed: targetSpeed 2 and settings.aim 0.5 give 2
            // × 30 × 0.5 = 30.
            aiRig.AI.WorkingMemory.SetItem<float>("aim", (weapon.targetSpeed * 30f) * settings.aim);
            // One unit inside the weapon's optimal range, so with optimalRange 10 the AI gets 9.
            aiRig.AI.WorkingMemory.SetItem<float>("range", weapon.optimalRange - 1f);
        }
        aiRig.AI.WorkingMemory.SetItem<bool>("Reset", true);
        SetDead(false);
        SetAttacker(null);
        aiRig.AI.IsActive = true;
    }

    public virtual NPC CurrentTarget
    {
        get
        {
            // Needs an AI rig. It returns null when the personOfInterest item holds no GameObject
            // or that object has no NPC component.
            GameObject target = aiRig.AI.WorkingMemory.GetItem<GameObject>("personOfInterest");
            if (target != null)
            {
                return target.GetComponent<NPC>();
            }
            else
            {
                return null;
            }
        }
    }

    public virtual void OnSpawned(SpawnPool pool)
    {
        this.pool = pool;
    }

    /// <summary>
    /// A pooled AI rig goes back under AIPool's container and is despawned; the reference is
    /// cleared so the next Init takes a new rig.
    /// </summary>
    public virtual void OnDespawned()
    {
        if (agent != null)
        {
            agent.enabled = false;
        }
        if (aiRig != null && useAIPool)
        {
            aiRig.AI.IsActive = false;
            aiRig.transform.parent = AIPool.Instance.aiPool.transform;
            AIPool.Instance.aiPool.Despawn(aiRig.transform);
            aiRig = null;
        }
    }

    private void OnDestroy()
    {
        if (aiRig != null && useAIPool)
        {
            aiRig.AI.IsActive = false;
            aiRig.transform.parent = AIPool.Instance.aiPool.transform;
            AIPool.Instance.aiPool.Despawn(aiRig.transform);
        }
    }

    public virtual void Attack()
    {

    }

    public virtual bool IsPissed()
    {
        return false;
    }

    public virtual void GotHit(NPC attacker, Vector3 position, float damage)
    {
        // Melee damage counts only while the attacker's animator layer 2 or layer 4 is in a state
        // tagged Attack.
        if (attacker.anim.GetCurrentAnimatorStateInfo(2).IsTag("Attack") ||
            attacker.anim.GetCurrentAnimatorStateInfo(4).IsTag("Attack"))
        {
            IncurDamage(attacker, damage);
        }
    }

    public virtual void GotShot(NPC attacker, Vector3 position, float damage)
    {
        IncurDamage(attacker, damage);
    }

    public virtual void GotHitCar(Vector3 impulse)
    {
        // Impact is impulse per unit of body mass: an impulse of 1000 on a mass of 80 gives 12.5,
        // which is over 8, so 12.5 health is lost and a knockdown follows.
        float impactForce = impulse.magnitude / rigid.mass;

        if (impactForce > 8f)
        {
            Health -= impactForce;
            if (!AmIDead())
            {
                // No new knockdown while the base layer is already in a state tagged Down.
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Down"))
                {
                    KnockDown();
                }
            }
        }
    }

    void KnockDown()
    {
        anim.SetTrigger("KnockDown");
        if (aiRig != null)
        {

            aiRig.AI.WorkingMemory.SetItem<bool>("down", true);
            StopCoroutine("KnockDownTimeout");
            StartCoroutine("KnockDownTimeout");
        }
    }

    IEnumerator KnockDownTimeout()
    {
        // The animator takes the KnockDown trigger on its next update.
        yield return null;
        while (anim.GetCurrentAnimatorStateInfo(0).IsTag("Down"))
        {
            yield return new WaitForSeconds(0.1f);
        }
        
        // Clears the flag only once the base layer has left every state tagged Down.
        aiRig.AI.WorkingMemory.SetItem<bool>("down", false);
    }

    public virtual void IncurDamage(NPC attacker, float damage)
    {
        if (attacker != null)
        {
            // Members of the same named gang never hurt each other; a gang of NONE gets no such
            // protection.
            if (attacker.settings.ownGangName == settings.ownGangName && settings.ownGangName != GanglandManager.GangName.NONE)
            {
                return;
            }
        }

        Health -= damage;
        if (!AmIDead())
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
            {
                anim.SetTrigger("IsHit");
            }
        }
        OnAttacked();
        // Characters with no weapon, that are not aggressive, or whose health is below fleeHealth
        // run away; all others mark the attacker to fight back.
        if (weapon == null || !settings.aggressive || 
            settings.remainingHealth < settings.fleeHealth)
        {
            Flee(attacker);
        }
        else
        {
            SetAttacker(attacker);
        }
    }

    public virtual void SetAttacker(NPC attacker)
    {
        this.attacker = attacker;
        if (aiRig == null)
        {
            return;
        }
        if (attacker != null)
        {
            // The AI heads toward where the attacker stood when the hit landed; the position is
            // not updated afterward.
            aiRig.AI.WorkingMemory.SetItem<bool>("isAttacked", true);
            aiRig.AI.WorkingMemory.SetItem<Vector3>("pointOfInterest", attacker.transform.position);
        }
        else
        {
            this.attacker = attacker;
            aiRig.AI.WorkingMemory.SetItem<bool>("isAttacked", false);
            aiRig.AI.WorkingMemory.RemoveItem("pointOfInterest");
        }
    }

    public void SetCrewAttacker(NPC attacker)
    {
        if (!attackerList.Contains(attacker))
        {
            attackerList.Add(attacker);
        }
    }

    public NPC GetTarget(NPC npc)
    {
        // Priority: the living direct attacker, then the living current target, then the nearest
        // living crew attacker to npc.
        if (attacker != null && !attacker.IsDead)
        {
            return attacker;
        }
        else if (CurrentTarget != null && !CurrentTarget.GetComponent<NPC>().IsDead)
        {
            return CurrentTarget;
        }
        else if (attackerList.Count > 0)
        {
            NPC target = null;
            float prevDistance = -1;
            // Walks backward, so removing a dead entry does not shift entries still to be visited.
            for (int i = attackerList.Count - 1; i >= 0; i--)
            {
                if (!attackerList[i].IsDead)
                {
                    if (target == null)
                    {
                        target = attackerList[i];
                        prevDistance = UT.Distance(attackerList[i].transform.position, npc.transform.position);
                    }
                    else
                    {
                        float distance = UT.Distance(attackerList[i].transform.position, npc.transform.position);
                        if (distance < prevDistance)
                        {
                            target = attackerList[i];
                            prevDistance = distance;
                        }
                    }
                }
                else
                {
                    attackerList.Remove(attackerList[i]);
                }
            }
            return target;
        }
        return null;
    }

    public virtual void OnAttacked()
    { }

    public void Flee(NPC attacker)
    {
        if (aiRig == null)
        {
            return;
        }
        // Screams only when not already fleeing and while health is above zero, so repeated hits
        // do not replay the sound.
        if (!aiRig.AI.WorkingMemory.GetItem<bool>("flee") && Health > 0)
        {
            if (settings.isMale)
            {
                MasterAudio.PlaySound3DAtTransformAndForget("maleScream", transform);
            }
            else
            {
                MasterAudio.PlaySound3DAtTransformAndForget("femaleScream", transform);
            }
        }
        aiRig.AI.WorkingMemory.SetItem<bool>("flee", true);
        aiRig.AI.WorkingMemory.RemoveItem("pointOfInterest");
        // Flee speed is fixed at 1; NPCCustomer's FleeTimeout restores settings.speed.
        aiRig.AI.WorkingMemory.SetItem<float>("moveSpeed", 1f);
        if (attacker != null)
        {
            aiRig.AI.WorkingMemory.SetItem<GameObject>("attacker", attacker.gameObject);
        }
    }

    public bool AmIDead()
    {
        // Calls OnDie as a side effect, so each damage path that asks this also triggers the death
        // handling.
        if (IsDead)
        {
            OnDie();
            return true;
        }
        return false;
    }

    public virtual float Health
    {
        get { return settings.remainingHealth; }
        set
        {
            settings.remainingHealth = value;
            // Capped at full health only; no lower bound is applied.
            if (settings.remainingHealth > settings.health)
            {
                settings.remainingHealth = settings.health;
            }
            SetLayerWeight();
        }
    }

    void SetLayerWeight()
    {
        // Injury layer weight is the fraction of health lost: health 100 with 90 left gives 0.1,
        // which rounds down to 0; with 50 left it gives 0.5, and with 5 left it gives 0.95, capped
        // at 0.85.
        float weight = ((1 - (settings.remainingHealth / settings.health)));
        if (weight < 0.2f)
        {
            weight = 0;
        }
        if (weight > 0.85f)
        {
            weight = 0.85f;
        }
        if (anim != null)
        {
            anim.SetLayerWeight(1, weight);
        }
    }

    public virtual bool IsDead
    {
        // Exactly zero health still counts as alive.
        get { return (Health < 0); }
    }

    public virtual void OnDie()
    {
        // The dead flag keeps the death sequence from running twice when several hits report
        // death.
        if (!dead)
        {
            EnableMelee(false);
            if (entityRig)
            {
                entityRig.Entity.IsActive = false;
            }
            if (aiRig != null)
            {
                aiRig.AI.IsActive = false;
            }
            if (agent != null)
            {
                agent.enabled = false;
            }
            
            SetDead(true);
            HideIcon();
            SendMessage("DeadMessage", SendMessageOptions.DontRequireReceiver);

            if (settings.isMale)
            {
                MasterAudio.PlaySound3DAtTransformAndForget("hitMale", transform);
            }

            StartCoroutine("SetCollider");
            AfterDeathRoutine();
        }
    }

    IEnumerator SetCollider()
    {
        bodyCollider.height = 0.05f;
        bodyCollider.center = new Vector3(0, 0.1f, 0);
        yield return new WaitForSeconds(1f);
        // The first check is after one second. The collider is kept flat while the sphere of
        // radius 3 on deathCheckLayer overlaps more than one collider.
        while (Physics.OverlapSphere(transform.position, 3f, NPCSimulator.Instance.deathCheckLayer).Length > 1)
        {
            yield return new WaitForSeconds(1f);
        }
        // Lays the capsule along Z at body length so the corpse lies flat on the ground.
        bodyCollider.radius = 0.2f;
        bodyCollider.direction = 2;
        bodyCollider.center = new Vector3(0, 0.1f, 0.4f);
        bodyCollider.height = 2.4f;
    }

    public virtual void SetDead(bool dead)
    {
        this.dead = dead;

        if (aiRig != null)
        {
            aiRig.AI.WorkingMemory.SetItem<bool>("dead", dead);
        }
        anim.SetBool("IsDead", dead);

        if (weapon != null)
        {
            weapon.EndAttack();
        }
    }
    
    public virtual void AfterDeathRoutine()
    {
        StartCoroutine("DespawnRoutine");
    }

    IEnumerator DespawnRoutine()
    {
        // Every 0.1 seconds, removes the body once it is beyond half of npcDistance according to
        // IsWithinDistance.
        while (gameObject != null && gameObject.activeInHierarchy)
        {
            if (!QualityManager.Instance.IsWithinDistance(transform.position, QualityManager.Instance.CurrentQuality.npcDistance * 0.5f))
            {
                if (pool != null)
                {
                    pool.Despawn(transform);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void EnableMelee(bool isEnable)
    {
        // Unarmed colliders are switched only when a weapon is set.
        if (weapon != null)
        {
            foreach (UnarmedCollider uc in unarmedColliders)
            {
                uc.collider.enabled = isEnable;
            }
        }
    }

    public void Bark()
    {
        PixelCrushers.DialogueSystem.DialogueLua.SetVariable("NegativeBark", IsPissed());
        if (bark != null)
        {
            bark.TryBark(transform);
        }
    }

    public void ShowMapIcon(bool enabled, bool visibleOffMap)
    {
        if (mapIcon)
        {
            mapIcon.visibleOffMap = visibleOffMap;
            mapIcon.enabled = enabled;
        }
    }

    public void ShowIcon(string visibleOnDisable)
    {
        if (mapIcon)
        {
            
            // Takes the value as a string; only the exact text "true" turns the option on.
            this.visibleOnDisable = visibleOnDisable.Equals("true");
            mapIcon.visibleOnDisable = this.visibleOnDisable;
            mapIcon.enabled = true;
        }
    }

    public void HideIcon()
    {
        if (mapIcon)
        {
            mapIcon.visibleOnDisable = false;
            mapIcon.enabled = false;
        }
    }
}
