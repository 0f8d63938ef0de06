/*
 * Owns the player's weapon slots. Each prefab is instantiated once on wake, and its owned count
 * and ammo are loaded from and saved to ASS under the weapon's name. GetNextWeapon cycles through
 * owned slots for an NPC. Slot 0 is always owned and is never cleared. The crew list's size
 * becomes the owned count of the hired weapon slot, and the HUD shows either that count or gun
 * ammo.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class WeaponInventory : dalreno.Singleton<WeaponInventory> {
    public WeaponItem[] weaponInventory;
    Vector2[] cache;
	[HideInInspector]
	public WeaponItem activeWeapon;
    WeaponGunBase activeGun;

	// For hired crew
	List<NPCGangster> crewList = new List<NPCGangster>();
	public int crewCount;

    [Header("UI Elements")]
    public Text bulletCount;

    public Image weaponIcon;

    // Cached weapon list
    void Awake() {
        for (int i = 0; i < weaponInventory.Length; i++) {            
            Weapon weapon = GameObject.Instantiate(weaponInventory[i].weaponPrefab).GetComponent<Weapon>();
            weaponInventory[i].weapon = weapon;
            weaponInventory[i].previewPrefab = weaponInventory[i].weaponPrefab;

            // Cache player bullets on weapon
            int[] inventory = ASS.Instance.GetArray<int>(weapon.name, new int[] { 0, 0 });
            if (i == 0) {
                weaponInventory[i].owned = 1;
            }
            else {
                weaponInventory[i].owned = inventory[0];
            }

            weaponInventory[i].weapon.remainingBullets = inventory[1];

            weapon.gameObject.SetActive(false);
        }
    }

    public void OnSave() {
        // Only save player bullets
        for (int i = 0; i < weaponInventory.Length; i++) {
            WeaponItem weapon = weaponInventory[i];

            // Magazine and reserve are saved together: 5 in the magazine plus 12 in reserve saves
            // 17, which Awake loads back entirely as remainingBullets. Melee and non-gun weapons
            // save 0.
            int[] inventory = new int[] { weapon.owned, 0 };

            if (!weapon.weapon.melee) {
                WeaponGunBase w = weapon.weapon as WeaponGunBase;
                if (w != null)
                    inventory[1] = w.remainingInMagazine + w.remainingBullets;
            }

            ASS.Instance.SetIntArray(weapon.weapon.name, inventory);
        }
    }

	public void UpdateUI() {
		if (activeWeapon == null || activeWeapon.weapon == null || bulletCount == null)
			return;
		
		// Melee is checked before Hired, and text is assigned only when it differs. A gun shows
		// reserve then magazine, as in 24 - 6.
		if (activeWeapon.weapon.melee && bulletCount.text != string.Empty) {
			bulletCount.text = string.Empty;
		}
        else if (activeWeapon.weapon.type == Weapon.WeaponType.Hired) {
			if(bulletCount.text != crewList.Count.ToString()) {
				bulletCount.text = crewList.Count.ToString();
			}
		}
        else if(activeGun) {
            string s = GetRemainingBullets();
            if (bulletCount.text != s)
                bulletCount.text = s;
        }
    }

    void SetUIIcon() {
        if (weaponIcon == null || activeWeapon.weapon.weaponIcon == null)
            return;

        weaponIcon.sprite = activeWeapon.weapon.weaponIcon;
    }

    string GetRemainingBullets() {
        return activeGun.remainingBullets + " - " + activeGun.remainingInMagazine;
    }

	public Weapon GetUnarmed(NPC npc) {
        // Setting the index to 0 makes the next GetNextWeapon start its search at slot 1.
        activeWeaponNo = 0;
        activeWeapon = weaponInventory[0];
        weaponInventory[0].weapon.Setup(npc);
		
        GetWeaponGunBase();

        SetUIIcon();

        UpdateUI();

        return activeWeapon.weapon;
	}

	private int activeWeaponNo = -1;
	/// <summary>
	/// Advances to the next owned slot after the current one. With slot 1 active, slot 2 unowned
	/// and slot 3 owned, it picks 3; from the last slot, the next call scans from 0.
	/// </summary>
	public Weapon GetNextWeapon(NPC npc) {
		if(activeWeaponNo >= weaponInventory.Length - 1) {
			activeWeaponNo = -1;
		}

		for(int i = activeWeaponNo + 1; i < weaponInventory.Length; i++) {
			if(weaponInventory[i].owned > 0) {
				activeWeaponNo = i;
				activeWeapon = weaponInventory[i];
				weaponInventory[i].weapon.Setup(npc);
				
				GetWeaponGunBase();

                // Set UI Icon
                SetUIIcon();

                UpdateUI();

				return weaponInventory[i].weapon;
			}
		}
		
		// No owned slot was found after the current one, so the search restarts from slot 0, which
		// Awake marks as owned.
		activeWeaponNo = -1;
		return GetNextWeapon(npc);
	}

    void GetWeaponGunBase() {
        if (!activeWeapon.weapon.melee) {
            try {
                activeGun = activeWeapon.weapon as WeaponGunBase;
            }
            catch (Exception) {
                activeGun = null;
            }
        }
        else {
            activeGun = null;
        }
    }

    /// <summary>
    /// Updates the first slot whose prefab name matches; an unknown name changes and saves nothing.
    /// </summary>
    public void AddWeapon(string name, int owned, int bulletCount) {
        for (int i = 0; i < weaponInventory.Length; i++) {
            if (weaponInventory[i].weaponPrefab.name == name) {
                if (!weaponInventory[i].weapon.melee) {
                    WeaponGunBase w = weaponInventory[i].weapon as WeaponGunBase;
                    if (w != null) {
                        // Bullets are capped: adding 30 to 90 with maxCapacity 100 leaves 100.
                        w.remainingBullets += bulletCount;
                        if (w.remainingBullets > w.maxCapacity)
                            w.remainingBullets = w.maxCapacity;
                    }
                }

                // Ownership is set only from 0, so an existing count is never changed here.
                if (weaponInventory[i].owned == 0 && owned > 0) {
                    weaponInventory[i].owned = owned;
                }

                UpdateUI();
                OnSave();
                break;
            }
        }
    }

    public void RemoveInventory() {
        // Slot 0 is skipped, so the unarmed weapon survives; the cleared values are kept in cache
        // for RestoreInventory.
        cache = new Vector2[weaponInventory.Length];
        for(int i = 1; i < weaponInventory.Length; i++) {
            cache[i] = new Vector2(weaponInventory[i].owned, weaponInventory[i].weapon.remainingBullets);
            weaponInventory[i].owned = 0;
            weaponInventory[i].weapon.remainingBullets = 0;
        }

		foreach(NPCGangster npc in crewList) {
			npc.AfterDeathRoutine();
		}

        OnSave();

        UpdateUI();
    }

    public void RestoreInventory() {
        // The cache is not cleared, so a second call restores the same values again, and the data
        // is saved even when there is no cache.
        if(cache != null) {
            for (int i = 1; i < cache.Length; i++) {
                weaponInventory[i].owned = (int) cache[i].x;
                weaponInventory[i].weapon.remainingBullets = (int) cache[i].y;
            }
        }

        OnSave();

        UpdateUI();
    }

	public void AddToCrew(NPCGangster crewNPC) {
		crewList.Add(crewNPC);
		SetCrewCount(crewList.Count);
		UpdateUI();
	}

	public void RemoveFromCrew(NPCGangster crewNPC) {
		crewList.Remove(crewNPC);
		SetCrewCount(crewList.Count);
		UpdateUI();
	}

	/// <summary>
	/// Only the first Hired slot takes the crew size, so it counts as owned only while the crew is
	/// not empty.
	/// </summary>
	void SetCrewCount(int count) {
		for (int i = 0; i < weaponInventory.Length; i++) {
			if (weaponInventory[i].weapon.type == Weapon.WeaponType.Hired) {
				weaponInventory[i].owned = count;
				break;
			}
		}
	}

}
