// Stand-in for Time of Day (TOD_Sky): the sky's date and hour, advanced each frame; nothing is rendered. Not the real Time of Day.
using System;
using UnityEngine;

[Serializable]
public class TOD_CycleParameters
{
	public float Hour = 12f;
	public int Day = 1, Month = 1, Year = 2000;

	public DateTime DateTime
	{
		get => new DateTime(Year, Month, Day).AddHours(Hour);
		set { Year = value.Year; Month = value.Month; Day = value.Day; Hour = (float)value.TimeOfDay.TotalHours; }
	}
}

public class TOD_Sky : MonoBehaviour
{
	public TOD_CycleParameters Cycle = new TOD_CycleParameters();
	public float DayLengthInMinutes = 30f;   // real minutes per game day (scaled time); 0 stops the clock
	public float SunriseHour = 6f, SunsetHour = 18f;

	public bool IsDay => Cycle.Hour >= SunriseHour && Cycle.Hour < SunsetHour;
	public bool IsNight => !IsDay;

	void Update()
	{
		if (DayLengthInMinutes > 0)
			Cycle.DateTime = Cycle.DateTime.AddHours(Time.deltaTime * 24f / (DayLengthInMinutes * 60f));
	}
}
