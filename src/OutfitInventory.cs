/*
 * Manages the player's outfits. On start it loads which outfits are owned, pairs each with the
 * texture of the same name and restores the saved outfit. SetOutfit swaps accessories and the body
 * texture, saves the choice and sets the player's gang, which is then passed on to hired crew.
 * SetOutfit and SetGang are also callable from dialogue Lua while this component is enabled.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class OutfitInventory : dalreno.Singleton<OutfitInventory> 
{
    public GameObject dude;

    public OutfitItem[] outfits;

    public Texture[] textures;

    [HideInInspector]
    public OutfitItem outfit;

    private GanglandManager.GangName prevGang;

    private void OnEnable()
    {
        // Both methods are registered by name so dialogue Lua can call them, and OnDisable removes
        // them again.
        Lua.RegisterFunction("SetOutfit", this, typeof(OutfitInventory).GetMethod("SetOutfit"));
        Lua.RegisterFunction("SetGang", this, typeof(OutfitInventory).GetMethod("SetGang"));
    }

    private void OnDisable()
    {

        Lua.UnregisterFunction("SetOutfit");
        Lua.UnregisterFunction("SetGang");
    }

    void Start()
    {
        foreach (OutfitItem _outfit in outfits)
        {
            _outfit.owned = ASS.Instance.GetInt("Outfit_"+_outfit.ID,0);

            for (int i = 0; i < textures.Length; i++)
            {
                // A texture is matched to an outfit when its name equals the outfit's ID; if
                // several match, the last one wins.
                if (textures[i].name == _outfit.ID)
                {
                    _outfit.texture = textures[i];
                }
            }
        }

        // When nothing is saved, the first outfit's ID is used, so outfits must not be empty.
        SetOutfit(ASS.Instance.GetString("Outfit", outfits[0].ID));
    }

    private OutfitItem GetOutfit(string id)
    {
        for (int i = 0; i < outfits.Length; i++)
        {
            if (outfits[i].ID == id)
            {
                return outfits[i];
            }
        }
        return null;
    }

    public void SetGang(string gangName)
    {
        // An empty name restores the gang of the current outfit. Otherwise the gang whose enum
        // name equals the string is chosen, and an unmatched name leaves the gang unchanged.
        if (string.IsNullOrEmpty(gangName))
        {
            Manager.Instance.stoner.PlayerNPC.settings.ownGangName = outfit.gangName;
        }
        else
        {
            foreach(Gang gang in GanglandManager.Instance.gangs)
            {
                if (gang.gangName.ToString() == gangName)
                {
                    Manager.Instance.stoner.PlayerNPC.settings.ownGangName = gang.gangName;
                }
            }
        }
    }

    public void SetOutfit(string id)
    {
        OutfitItem _outfit = GetOutfit(id);

        // Unknown IDs and outfits without a texture are ignored, leaving the current outfit in
        // place.
        if (_outfit == null || _outfit.texture == null)
            return;

        if (outfit != null)
            EnableACC(outfit, false);
        outfit = _outfit;

        EnableACC(outfit, true);
        SkinnedMeshRenderer[] smrs = dude.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach(SkinnedMeshRenderer smr in smrs)
        {
            // Renderer.material gives each renderer its own material instance, so the texture
            // change does not touch shared materials.
            smr.material.mainTexture = outfit.texture;
        }

        outfit.owned = 1;

        ASS.Instance.SetInt("Outfit_" + outfit.ID, 1);
        ASS.Instance.SetString("Outfit", outfit.ID);

        Manager.Instance.stoner.PlayerNPC.settings.ownGangName = outfit.gangName;
        CrewInventory.Instance.OnGangChanged();
    }

    void EnableACC(OutfitItem fit, bool enable)
    {
        foreach (GameObject acc in fit.accessories)
        {
            acc.SetActive(enable);
        }
    }
}
