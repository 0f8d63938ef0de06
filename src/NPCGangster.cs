/*
 * Extends the base NPC with gang membership and following. A gangster starts itself in Awake when
 * selfInit is set, or through Init with a GangSpawner, which registers it and unregisters it again
 * in OnDespawned. FollowLeader writes the follow target, mode and distance into the AI rig's
 * working memory. For modes other than Attack it also copies the leader's gang name, which GotHit
 * and GotShot then use to drop damage from the same gang. Damage from others records the last
 * attacker, raises gang hatred and reports the attacker to the leader; death updates the player's
 * crew and a kill counter.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using DarkTonic.MasterAudio;

public class NPCGangster : NPC {

    public enum FollowType {
        Attack,
        Protect,   
        Follow,
        Find,
    }

    [HideInInspector]
    public NPC leaderNPC;

    public FollowType type;
    public float followDistance;
    public GameObject followTarget;
    public bool selfInit;		
		
    GangSpawner gangSpawner;

    NPC lastAttacker;

    public override void Awake() {

        base.Awake();					
			
        if (selfInit) {
            Init(transform.position);
        }
    }

    /// <summary>
    /// Spawner-driven setup: the gangster is registered with the spawner and given its waypoint
    /// network before the base Init runs.
    /// </summary>
    public void Init(GangSpawner spawner, Vector3 position, string network)
    {
        gangSpawner = spawner;
        gangSpawner.RegisterGangster(this);
        settings.waypointNetwork = network;

        Init(position);
    }

    public void FollowLeader(FollowType type, GameObject leader, float distance)
    {
        followTarget = leader;

        // The usable component stays enabled only while the gangster has no leader; following
        // disables it and a null leader re-enables it.
        if (usable != null) {
            usable.enabled = leader == null;
        }
        aiRig.AI.WorkingMemory.SetItem("followTarget", leader);
        aiRig.AI.WorkingMemory.SetItem("type", type.ToString());
        aiRig.AI.WorkingMemory.SetItem("followDistance", distance);
        this.type = type;

        // Clearing leaderNPC stops IncurDamage and OnDie from reporting to a previous leader.
        if (leader == null) {
            leaderNPC = null;
            return;
        }

        leaderNPC = leader.GetComponent<NPC>();

        // In Attack mode the gangster keeps its own gang, so the target is not treated as a gang
        // mate; the other modes adopt the leader's gang.
        if (leaderNPC != null && type != FollowType.Attack) {
            settings.ownGangName = leaderNPC.settings.ownGangName;

            if (leaderNPC.isPlayer) {
                ShowMapIcon(true, true);

                // Only Protect followers of the player join the crew, and OnDie removes them under
                // the same condition.
                if (type == FollowType.Protect) {
                    WeaponInventory.Instance.AddToCrew(this);
                }
            }
        }
    }

    public override void OnDespawned()
    {
        base.OnDespawned();

        if (gangSpawner != null) {
            gangSpawner.UnRegisterGangster(this);
        }
    }

    public override void GotHit(NPC attacker, Vector3 position, float damage)
    {
        // The attacker is dereferenced here, so it must not be null; hits from the same gang never
        // reach the base handling.
        if (settings.ownGangName != attacker.settings.ownGangName) {
            base.GotHit(attacker, position, damage);
        }
    }

    public override void GotShot(NPC attacker, Vector3 position, float damage)
    {
        if (settings.ownGangName != attacker.settings.ownGangName) {
            base.GotShot(attacker, position, damage);
        }
    }

    public override void IncurDamage(NPC attacker, float damage)
    {
        // A null attacker still takes damage but changes neither lastAttacker, hatred nor the
        // leader.
        if (attacker != null) {
            lastAttacker = attacker;
            settings.OwnGang.IncreaseHatred(attacker);
        }

        base.IncurDamage(attacker, damage);

        // The leader is told about the attacker only after the base damage has been applied.
        if (leaderNPC != null && attacker != null) {
            leaderNPC.SetCrewAttacker(attacker);
        }

        // Only a gangster without a leader, whose usable is still enabled, is notified that the
        // player attacked it.
        if (usable != null && usable.enabled && attacker != null && attacker.isPlayer) {
            SendMessage("AttackedByPlayer", usable, SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void OnDie()
    {
        if (leaderNPC != null && leaderNPC.isPlayer 
            && type == FollowType.Protect) {
            WeaponInventory.Instance.RemoveFromCrew(this);
        }

        base.OnDie();

        // The dialogue counter rises whenever the last attacker shares the player's gang, so kills
        // by gang mates count as well.
        if (lastAttacker != null && lastAttacker.settings.ownGangName == Manager.Instance.stoner.PlayerNPC.settings.ownGangName) {
            DialogueLua.SetVariable("GangstersKilled", DialogueLua.GetVariable("GangstersKilled").AsInt+1);
        }
    }
}
