/*
 * Tracks total play time in unscaled seconds and world time in scaled seconds. Awake restores
 * both, plus the sky's cycle date, from ASS storage, and subscribes to SaveManager so each save
 * broadcast writes them back.
 */
using UnityEngine;
using dalreno;

public class TM : Singleton<TM> 
{
	private float timePlayed;
	private float timeWorld;
	private TOD_Sky sky;

	void Awake()
	{
		timePlayed = ASS.Instance.GetFloat("timePlayed", 0f);
		timeWorld = ASS.Instance.GetFloat("timeWorld", 0f);
	
		sky = FindObjectOfType<TOD_Sky>();
		SaveManager.Instance.onSave += OnSave;

		long cycle = ASS.Instance.GetLong("dateTime", 0);
		// A stored 0 means no date has been saved, so the sky keeps its own starting time.
		if(cycle != 0)
			sky.Cycle.DateTime = System.DateTime.FromBinary(cycle);
	}

	public float TimeWorld
	{
		get { return timeWorld; }
	}
	
	void Update()
	{
		timePlayed += Time.unscaledDeltaTime;
		timeWorld += Time.deltaTime;
	}

	public void OnSave()
	{
		ASS.Instance.SetFloat("timePlayed", timePlayed);
		ASS.Instance.SetFloat("timeWorld", timeWorld);

		ASS.Instance.SetLong("dateTime", sky.Cycle.DateTime.ToBinary());
	}

	public string GetTimeString()
	{
		System.DateTime cycle = sky.Cycle.DateTime;
		// The day number is the cycle date's day of the year, so February 1 gives DAY 32.
		return "DAY " + cycle.DayOfYear + ", " + cycle.ToString("h:mm tt");
	}
}
