/*
 * Keeps the player's skill levels in a dictionary persisted through ASS under the key skillz, and
 * turns levels into gameplay values using the base settings. An upgrade saves at once and raises
 * onSkillUpgraded.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skillz : dalreno.Singleton<Skillz> {
	public enum SkillType {
		Speed,
		Combat,
		Health,
		Hustle,
		Capacity
	}

	public delegate void OnSkillUpgraded();
	public OnSkillUpgraded onSkillUpgraded;

	[Space(5)]
	[Header("Skill Dictionary")]
	public SkillItem[] skillInventory;
	public Dictionary<SkillType, int> skillzDic;

	[Header("Base Skill Settings")]
	public float baseSpeed = 1;

	public float baseCombat = 10;

	public float baseHealth = 100;

	public float baseHustle = 2;

	public float baseCapacity = 28;

	void OnEnable() {
		skillzDic = ASS.Instance.GetDictionary<SkillType, int>("skillz", new Dictionary<SkillType, int>());
	}

	public int GetSkillLevel(SkillType skill) {
		int level = 0;
		// A missing skill reads as 0 and is added with 0, but only in memory until OnSave runs.
		if(!skillzDic.TryGetValue(skill, out level)) {
			skillzDic.Add(skill, 0);
		}

		return level;
	}


	/// <summary>
	/// Matches by enum name without adding an entry; an unknown name gives 0.
	/// </summary>
	public int GetSkillLevel(string skillName) {
		foreach(KeyValuePair<SkillType, int> kv in skillzDic) {
			if (kv.Key.ToString() == skillName)
				return kv.Value;
		}

		return 0;
	}

	public int GetUnlockedLevel(SkillItem skillItem) {
		int playerLevel = WL.Instance.Level;
		int skillLevel = skillItem.level;

        // Player level 5 with skill level 3 unlocks 3 levels; player level 1 with skill level 4
        // gives -2, which is clamped to 0.
        int unlockedLevel = playerLevel - skillLevel + 1;

        if (unlockedLevel < 0)
            unlockedLevel = 0;

		return unlockedLevel;
	}

	public void UpgradeSkillLevel(SkillType skill) {
		skillzDic[skill] = GetSkillLevel(skill) + 1;
		OnSave();

		if(onSkillUpgraded != null)
			onSkillUpgraded();
	}
	
	public float GetSkillValue(SkillType skill) {
		switch(skill) {
		case SkillType.Speed:
			return (baseSpeed + (GetSkillLevel(skill) * 0.07f));
		
		case SkillType.Combat:
			return (baseCombat + (GetSkillLevel(skill) * 2f));
		
		case SkillType.Health:
			// Health adds 10% of the base per level, so level 2 with base 100 gives 120. Hustle is
			// base times level, so level 0 gives 0.
			return (baseHealth + (baseHealth * GetSkillLevel(skill)/10f));
				
		case SkillType.Hustle:
			return (baseHustle * GetSkillLevel(skill));
		
		case SkillType.Capacity:
			return (baseCapacity + (GetSkillLevel(skill) * 10f));
		}
		
		return 0f;
	}

	public void OnSave() {
		ASS.Instance.SetDictionary<SkillType, int>("skillz", skillzDic);
	}
	
}
