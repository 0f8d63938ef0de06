/*
 * Prepares an NPC's body: it always creates and assigns a weapon, and for non-player NPCs it also
 * enables the accessories and applies the NPC texture to every skinned mesh.
 */
using UnityEngine;

public class SetupBody : MonoBehaviour {

    [HideInInspector]
    public NPC npc;

    public Texture npcTexture;
    public GameObject[] accessories;

    public GameObject weapon;

    public void Setup(NPC npc)
    {
        this.npc = npc;
        // The weapon is set up before the player check, so the player also receives it.
        SetupCombat(npc);

        if (npc.isPlayer) {
            return;
        }

        foreach (var a in accessories) {
            a.SetActive(true);
        } 

        SkinnedMeshRenderer[] smrs = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var smr in smrs) {
            // Accessing .material creates a per-renderer material copy, so the texture change
            // affects only this body.
            smr.material.mainTexture = npcTexture;
        }        
    }

    void SetupCombat(NPC npc)
    {
        if (weapon != null) {

            Weapon w = Instantiate(weapon).GetComponent<Weapon>();
            w.Setup(npc);

            // NPCs without a combat component hold the weapon directly.
            if (npc.combat != null) {
                npc.combat.SetWeapon(w);
            } else {
                npc.weapon = w;
            }
        }
    }
}
