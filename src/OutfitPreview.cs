using UnityEngine;

/// <summary>
/// On the market's preview model: shows an outfit on it as OutfitInventory.SetOutfit does on the
/// player (texture on every skinned renderer, the outfit's accessories on, the others off).
/// Accessories are matched by name with the player's.
/// </summary>
public class OutfitPreview : MonoBehaviour
{
	public GameObject phone;
	public GameObject briefcase;
	public GameObject blunt;
	public GameObject[] accessories;

	public void PreviewOutfit(OutfitItem outfit)
	{
		foreach (GameObject acc in accessories)
		{
			bool worn = false;
			foreach (GameObject a in outfit.accessories)
				worn |= a.name == acc.name;
			acc.SetActive(worn);
		}

		if (outfit.texture == null)
			return;
		foreach (SkinnedMeshRenderer smr in GetComponentsInChildren<SkinnedMeshRenderer>(true))
			smr.material.mainTexture = outfit.texture;
	}
}
