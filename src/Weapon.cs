/*
 * Base class for weapons an NPC holds. Setup parents the weapon to the NPC's right hand, activates
 * it and marks it active. Remove reverses this: it stops coroutines, zeroes aim and look-at IK,
 * and clears the weapon's animator layer. Subclasses poll the attack flag, which StartAttack and
 * EndAttack set, in their own Update.
 */
using UnityEngine;

public abstract class Weapon : MonoBehaviour
{
    public enum WeaponType
    {
        Unarmed,
        Melee, 
        Gun,
        Uzi,
        AK,
        Hired,
    }

    [Header("Weapon Properties")]
    public WeaponType type;
    public Sprite weaponIcon;
    public bool melee;
    public int animLayer;
    public float optimalRange;
    public float maxRange;
    public float maxDamage;
    public float targetSpeed;

    public bool attack;
    [HideInInspector]
    public NPC npc;

    [HideInInspector]
    public bool isActive;

    /// <summary>
    /// Gun subclasses treat this as reserve ammunition outside the magazine, which reloads draw
    /// from.
    /// </summary>
    public int remainingBullets = 1;

    public virtual void Setup(NPC npc)
    {
        this.npc = npc;

        transform.parent = npc.body.references.rightHand;
        gameObject.SetActive(true);

        isActive = true;
    }

    public virtual void Remove()
    {
        // Remove dereferences npc, so it needs a prior Setup call.
        isActive = false;

        StopAllCoroutines();

        if (npc.ik != null)
        {
            npc.ik.solvers.aim.IKPositionWeight = 0.0f;
            npc.ik.solvers.lookAt.IKPositionWeight = 0.0f;
        }

        SetLayerWeight(0f);
        gameObject.SetActive(false);
    }

    public void SetLayerWeight(float weight)
    {
        npc.anim.SetLayerWeight(animLayer, weight);
    }

    /// <summary>
    /// Reads and writes the same animator layer as SetLayerWeight, so both need npc assigned by
    /// Setup.
    /// </summary>
    public float LayerWeight
    {
        get
        {
            return npc.anim.GetLayerWeight(animLayer);
        }
        set
        {
            npc.anim.SetLayerWeight(animLayer, value);
        }
    }
    
    public void StartAttack()
    {
        attack = true;
    }

    public void EndAttack()
    {
        attack = false;
    }
}
