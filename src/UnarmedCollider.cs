/*
 * Creates a hitbox for unarmed attacks on its own object and forwards its collision and trigger
 * events to the assigned WeaponUnarmed. Setup must run before SetWeapon, and events are ignored
 * until both have set their values.
 */
using UnityEngine;

public class UnarmedCollider : MonoBehaviour {

    public BoxCollider collider;

    Rigidbody rigid;
    NPC npc;
    WeaponUnarmed weapon;

    public UnarmedCollider Setup(NPC thisNPC, Vector3 center, Vector3 size, bool isTrigger)
    {
        npc = thisNPC;
        gameObject.layer = 25;
        // A non-kinematic body without gravity lets this collider raise collision events while it
        // stays where it is placed.
        rigid = gameObject.AddComponent<Rigidbody>();

        rigid.useGravity = false;
        rigid.isKinematic = false;
        rigid.mass = 5;

        collider = gameObject.AddComponent<BoxCollider>();
        collider.center = center;
        collider.size = size;
        collider.isTrigger = isTrigger;
        // The hitbox never collides with its own NPC's body.
        Physics.IgnoreCollision(npc.bodyCollider, collider);

        // The collider starts disabled, and Setup returns this component so callers can keep the
        // reference.
        collider.enabled = false;

        return this;
    }

    public void SetWeapon(WeaponUnarmed weapon)
    {
        this.weapon = weapon;
    }


    void OnCollisionEnter(Collision collision)
    {
        // Events before Setup or SetWeapon are ignored.
        if (npc == null || weapon == null) {
            return;
        }

        weapon.OnCollisionEnter(collision);
    }

    void OnTriggerEnter(Collider other)
    {
        if (npc == null || weapon == null) {
            return;
        }

        weapon.OnTriggerEnter(other);
    }
}
