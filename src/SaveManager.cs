/*
 * Calls every onSave subscriber each autoSaveFrequency seconds of scaled time while its object
 * stays active, and also on any direct Save call; a timeScale of 0 halts the timer.
 */
using UnityEngine;
using System.Collections;
using dalreno;

public class SaveManager : Singleton<SaveManager> 
{
	public delegate void OnSave();
	public OnSave onSave;
	public float autoSaveFrequency = 15f;

	void Start()
	{
		this.StartCoroutine("AutoSave");
	}

	IEnumerator AutoSave()
	{
		while(gameObject.activeInHierarchy)
		{
			yield return new WaitForSeconds(autoSaveFrequency);
			Save();
		}
	}

	public void Save()
	{
		print("Saving Game");

		if(onSave != null) onSave();
	}
}
