/*
 * Collectible picked up when the player's object enters its trigger while the player is alive.
 * Weapon pickups show a spinning copy of the weapon model, created either by Init for dropped
 * items or by Start for placed ones. Other pickups spin their first child. PickUp applies the
 * reward by type, plays a sound, and then deactivates or destroys the object.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using DarkTonic.MasterAudio;

public class PickupObject : MonoBehaviour {

    public enum Type {
        Cash,
        Weed,
        Ice,
        Health,
        Weapon,
        Ammo,
        LevelUp,
    }

    public Type type;
    public int amount;

    public Weapon weapon;
    public bool disableOnPickup;

    void Start()
    {
        if (type == Type.Weapon) {
            // A dropped pickup got its model from Init already.
            if (GetComponentInChildren<Weapon>() != null) return;

            // The model sits 0.2 units above the pickup, tilted -90 degrees on X, and turns once
            // every 5 seconds without end.
            GameObject g = Instantiate(weapon.gameObject, transform.position + Vector3.up * 0.2f, Quaternion.Euler(new Vector3(-90f, 0f, 0f)));
            g.transform.SetParent(transform);

            LeanTween.rotateAround(g, Vector3.up, 360, 5f).setRepeat(-1);
        } else {
            // The first entry is this object's own transform, so index 1 is the first child.
            Transform[] children = GetComponentsInChildren<Transform>();
            if (children.Length > 1) {
                LeanTween.rotateAround(children[1].gameObject, Vector3.up, 360, 5f).setRepeat(-1);
            }
        }
    }

    public void Init(Weapon weapon, int ammo)
    {
        this.weapon = weapon;
        this.amount = ammo;					

        // For dropped pickups this runs before Start, whose child Weapon check then skips a second
        // model.
        if (type == Type.Weapon && weapon != null) {					

            GameObject g = Instantiate(weapon.gameObject, transform.position + Vector3.up * 0.2f, Quaternion.Euler(new Vector3(-90f, 0f, 0f)));
            g.transform.SetParent(transform);

            LeanTween.rotateAround(g, Vector3.up, 360, 5f).setRepeat(-1);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Stoner" && Manager.Instance.stoner.PlayerNPC.IsDead == false) {
            PickUp();
        }
    }

    void PickUp()
    {
        switch (type) {
        case Type.Cash:
            WL.Instance.Cash += amount;
            DialogueLua.SetVariable("CashMade", DialogueLua.GetVariable("CashMade").AsInt + amount);
            MasterAudio.PlaySound3DAtTransformAndForget("pickup", transform);
            break;
        case Type.Weed:
            WL.Instance.Weed += amount;
            MasterAudio.PlaySound3DAtTransformAndForget("pickup", transform);
            break;
        case Type.Ice:
            WL.Instance.Ice += amount;
            MasterAudio.PlaySound3DAtTransformAndForget("pickup", transform);
            break;
        case Type.Health:
            DrugInventory.Instance.WearOff();
            // Drug effects wear off first, and the health is then added through the player's
            // Health setter, which updates the UI.
            FindObjectOfType<NPCPlayer>().Health += amount;					

            MasterAudio.PlaySound3DAtTransformAndForget("pickup", transform);

            FXManager.Instance.ShowHealthPickup(10);
            break;
        case Type.Weapon:
            MasterAudio.PlaySound3DAtTransformAndForget("pickup", transform);

            int magazines = 0;
            // Melee weapons start from 0 magazines and guns from their magazine capacity.
            if (weapon.melee == false) {
                magazines = ((WeaponGunBase)weapon).magazineCapacity;					
            }

            // The larger of the two counts is used; a capacity of 30 with 45 stored ammo gives 45.
            if (amount > magazines) {
                magazines = amount;
            }

            WeaponInventory.Instance.AddWeapon(weapon.name, 1, magazines);
            break;
        case Type.Ammo:
            MasterAudio.PlaySound3DAtTransformAndForget("pickup", transform);
            // Ammo adds no weapon, only the amount.
            WeaponInventory.Instance.AddWeapon(weapon.name, 0, amount);
            break;
        case Type.LevelUp:
            WL.Instance.Level += amount;
            MasterAudio.PlaySound3DAtTransformAndForget("pickup", transform);
            break;
        }

        if (disableOnPickup) {
            gameObject.SetActive(false);
        } else {
            Destroy(gameObject);
        }
    }
}
