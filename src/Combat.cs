using UnityEngine;

/// <summary>
/// Weapon holder of an NPC or the player. For the player it also keeps the auto-aim target: the
/// nearest living NPC within targetRange and targetAngle of where the player faces.
/// </summary>
public class Combat : MonoBehaviour
{
    public float targetRange = 10f;
    public float targetAngle = 60f;
    /// <summary>
    /// Customers within this radius of a shot flee.
    /// </summary>
    public float spookRadius = 20f;
    public LayerMask npcLayers = -1;

    [HideInInspector]
    public Transform target;
    [HideInInspector]
    public NPC targetNPC;

    NPC npc;

    void Awake()
    {
        npc = GetComponent<NPC>();
    }

    /// <summary>
    /// The new weapon has been Setup already; the old one is put away.
    /// </summary>
    public void SetWeapon(Weapon weapon)
    {
        // NPC.Awake (through SetupBody) may call this before this component's Awake.
        if (npc == null)
        {
            npc = GetComponent<NPC>();
        }
        if (npc.weapon != null && npc.weapon != weapon)
        {
            npc.weapon.EndAttack();
            npc.weapon.Remove();
        }
        npc.weapon = weapon;
    }

    void Update()
    {
        // Only the player aims automatically; NPC targets come from their AI.
        if (!npc.isPlayer)
        {
            return;
        }
        targetNPC = null;
        float best = targetRange * targetRange;
        foreach (Collider c in Physics.OverlapSphere(transform.position, targetRange, npcLayers))
        {
            NPC other = c.GetComponent<NPC>();
            if (other == null || other == npc || other.IsDead ||
                (other.settings.ownGangName == npc.settings.ownGangName && npc.settings.ownGangName != GanglandManager.GangName.NONE))
            {
                continue;
            }
            Vector3 to = other.transform.position - transform.position;
            to.y = 0;
            if (to.sqrMagnitude < best && Vector3.Angle(transform.forward, to) <= targetAngle)
            {
                best = to.sqrMagnitude;
                targetNPC = other;
            }
        }
        target = targetNPC != null ? targetNPC.transform : null;
    }

    public void SpookPedestrians()
    {
        foreach (Collider c in Physics.OverlapSphere(transform.position, spookRadius, npcLayers))
        {
            NPCCustomer customer = c.GetComponent<NPCCustomer>();
            if (customer != null && !customer.IsDead)
            {
                customer.Frighten(npc);
            }
        }
    }
}
