/*
 * Controls what happens to an NPC far from the player, by mode. In Simulate, InitSim hands the
 * NPC's transform and waypoint network to NPCSimulator as a MovementData entry. In Despawn and
 * Disable, Init or SwitchType starts a repeating CheckDistance. That check despawns or destroys
 * the NPC, or toggles it inactive, when the NPC is beyond the quality setting's npcDistance from
 * the player. OnDespawned stops the current mode and SwitchType uses it before starting another.
 */
using UnityEngine;
using RAIN.Core;
using RAIN.Motion;
using PathologicalGames;
using RAIN.Navigation.Waypoints;

public class NPCSDN : MonoBehaviour {
    public enum Type {
        Simulate,
        Despawn,
        Disable,
        None,
    }

    public Type simulationType = Type.Despawn;
    public bool initOnStart;

    [HideInInspector]
    public AIRig aiRig;

    MovementData md;
    string waypointNetwork;
    NavMeshAgent agent;
    Transform player;

    SpawnPool spawnPool;

    void Awake() {
        // The player is cached once; if it is null, CheckDistance returns without acting.
        player = QualityManager.Instance.Player;
    }

    void Start() {
        if (initOnStart) {
            Init();
        }
    }

    /// <summary>
    /// Pooled instances record their pool here so CheckDistance can return them to it instead of
    /// destroying them.
    /// </summary>
    void OnSpawned(SpawnPool pool) {
        spawnPool = pool;
        Init();
    }

    void OnDespawned() {
        switch (simulationType) {
        case Type.Simulate:
            NPCSimulator.Instance.UnregisterNPC(md);
            break;
        case Type.Despawn:
            CancelInvoke("CheckDistance");
            break;
        case Type.Disable:
            CancelInvoke("CheckDistance");
            break;
        }
    }

    void CheckDistance() {

        if (player == null) {
            return;
        }

        if (gameObject == null) {
            CancelInvoke("CheckDistance");
            return;
        }

        // npcDistance is squared before the comparison, so an npcDistance of 50 gives a bound of
        // 2500.
        bool spawn = (UT.Distance(transform.position, player.position) <= UT.Sqr(QualityManager.Instance.CurrentQuality.npcDistance));

        if (simulationType == Type.Despawn) {
            if (spawn == false) {
                // Outside the range, a pooled NPC goes back to its pool and any other NPC is
                // destroyed.
                if (spawnPool) {
                    spawnPool.Despawn(transform);

                } else {
                    Destroy(gameObject);
                }
            }
        } else if (simulationType == Type.Disable) {
            gameObject.SetActive(spawn);
        }
    }

    public void Init() {

        switch (simulationType) {
        case Type.Simulate:
            // With initOnStart the network name is read from the AI's working memory; otherwise
            // InitSim must be called from outside.
            if (initOnStart) {
                aiRig = gameObject.GetComponentInChildren<AIRig>();
                InitSim(transform.position, aiRig.AI.WorkingMemory.GetItem<string>("waypointNetwork"));
            } else {
                // wait for init
            }
            break;
        case Type.Despawn:
            // The random first delay of 0 to 0.5 seconds spreads the checks of many NPCs over
            // time, after which each runs once per second.
            InvokeRepeating("CheckDistance", Random.Range(0f, 0.5f), 1f);
            break;
        case Type.Disable:
            InvokeRepeating("CheckDistance", Random.Range(0f, 0.5f), 1f);
            break;
        }
    }

    /// <summary>
    /// Inits the simulation.
    /// </summary>
    /// <param name="position">Simulation position.</param>
    /// <param name="waypointNetwork">Waypoint network.</param>
    public void InitSim(Vector3 position, string waypointNetwork) {

        if (agent == null) {
            agent = gameObject.GetComponent<NavMeshAgent>();
        }

        aiRig = gameObject.GetComponentInChildren<AIRig>();

        simulationType = Type.Simulate;

        // The agent is turned off while the transform is moved and turned back on afterwards.
        if (agent != null) {
            agent.enabled = false;
        }
        transform.position = position;

        if (agent != null) {
            agent.enabled = true;
        }
        aiRig.AI.WorkingMemory.SetItem<string>("waypointNetwork", waypointNetwork);

        this.waypointNetwork = waypointNetwork;
        aiRig.AI.IsActive = true;

        // The entry shares this transform, so the simulator works on the NPC's live transform.
        md = new MovementData() {
            npcSimulate = this,
            transform = transform, 
            waypointNetwork = this.waypointNetwork,
        };

        NPCSimulator.Instance.RegisterNPC(md);
    }

    public void SwitchType(Type type) {
        // The current mode is stopped first, so an NPC does not stay registered with the simulator
        // or keep a repeating check.
        OnDespawned();

        simulationType = type;
        switch (simulationType) {
        case Type.Simulate:
            // This reuses the stored network, which is set only once InitSim has run.
            InitSim(transform.position, waypointNetwork);
            break;
        case Type.Despawn:
            InvokeRepeating("CheckDistance", Random.Range(0f, 0.5f), 1f);
            break;
        case Type.Disable:
            InvokeRepeating("CheckDistance", Random.Range(0f, 0.5f), 1f);
            break;
        }
    }
}

[System.Serializable]
public class MovementData {
    public NPCSDN npcSimulate;
    public bool patrol = true;
    public string waypointNetwork;
    public MoveLookTarget moveTarget = new MoveLookTarget();
    public float movementSpeed;
    public float closeEnough;
    /// <summary>
    /// -1 means that no waypoint has been chosen yet.
    /// </summary>
    public int currentWaypoint = -1;
    public int lastWaypoint = -1;
    public Vector3 currentPosition;
    public Vector3 targetPosition;
    public WaypointSet lastWaypointSet;
    public Transform transform;
}
