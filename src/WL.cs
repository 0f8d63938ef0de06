/*
 * Holds the player's level, cash, weed and ice. Awake loads them from the ASS array "wl", and
 * OnSave writes them back in the order level, cash, weed, ice. The setters play sounds, report the
 * change to the info UI, clamp the value, and schedule a save half a second later. Weed is also
 * capped by the Capacity skill value, which is refreshed on every skill upgrade.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using PixelCrushers.DialogueSystem;
using dalreno;

public class WL : Singleton<WL> 
{
	public delegate void OnLevelUp(int level);
	public OnLevelUp onLevelUp;

	private int cash;
	public int weed;
	public int ice;
	public int level;
	private float capacity;
	private int wcache;
	
	void Awake()
	{
		int[] saved = ASS.Instance.GetArray<int>("wl", null);
		// The array needs at least four entries; anything shorter leaves the serialized defaults
		// in place.
		if(saved != null && saved.Length > 3)
		{
			level = saved[0]; cash = saved[1]; weed = saved[2]; ice = saved[3];
		}
	}

	void Start()
	{
		UpdateCapacity();
		Skillz.Instance.onSkillUpgraded += UpdateCapacity;
		// A level rise saves through SaveManager only.
		SaveManager.Instance.onSave += OnSave;
	}

	void OnDestroy()
	{
		Skillz.Instance.onSkillUpgraded -= UpdateCapacity;
	}

	public void UpdateCapacity()
	{
		capacity = Skillz.Instance.GetSkillValue(Skillz.SkillType.Capacity);
	}

	public int Cash
	{
		get { return cash; }
		set
		{
			if(value > cash)
				MasterAudio.PlaySound("cashMade");
			else if(value < cash)
				MasterAudio.PlaySound("cashSpent");

			// The UI gets the requested difference before clamping: setting -50 from 30 reports
			// -80 but stores 0.
			UI.Instance.infoUI.UpdateCash(value - cash);
			cash = value;

			if(cash < 0) cash = 0;

			// Cancelling first means rapid changes write once, 0.5 seconds after the last one; it
			// also cancels any other Invoke pending on this component.
			CancelInvoke();
			Invoke("OnSave", 0.5f);
		}
	}

	public int Ice
	{
		get { return ice; }
		set
		{
			if(value > ice)
				MasterAudio.PlaySound("ice");
			
			UI.Instance.infoUI.UpdateIce(value - ice);
			ice = value;
			
			if(ice < 0) ice = 0;
			
			CancelInvoke();
			Invoke("OnSave", 0.5f);
		}
	}
	
	public int Weed
	{
		get { return weed; }
		set
		{
			UI.Instance.infoUI.UpdateWeed(value - weed);
			weed = value;

			// With weed at 80 and capacity 100, setting 120 reports +40 to the UI, shows the alert
			// and stores 100.
			if(weed < 0) weed = 0;
			else if(weed > capacity)
			{
				DialogueManager.ShowAlert("You can't carry more than " + (int)capacity + "g of weed!", 3f);
				weed = (int)capacity;
			}

			CancelInvoke();
			Invoke("OnSave", 0.5f);
		}
	}

	public int Level
	{
		get { return level; }
		set
		{
			// The level only rises; lower or equal values are ignored. Listeners see the new level
			// before the save runs.
			if(value > level)
			{
				level = value;
				
				if(onLevelUp != null)
					onLevelUp(Level);
				
				SaveManager.Instance.Save();
			}
		}
	}

	public void RemoveInventory(bool hood)
	{
		// Stores the current weed in wcache, clears weed and saves at once. RestoreInventory puts
		// the amount back through the Weed setter, so the capacity limit applies again.
		wcache = this.Weed;
		this.Weed = 0;

		OnSave();
	}

	public void RestoreInventory()
	{
		this.Weed = wcache;
		wcache = 0;
		
		OnSave();
	}

	public void OnSave()
	{
		ASS.Instance.SetIntArray("wl", new int[]{level, cash, weed, ice});
	}
}
