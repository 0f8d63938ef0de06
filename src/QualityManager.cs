/*
 * QualitySetting holds one preset of render, fog, spawn and simplification values, and
 * QualityManager applies one preset chosen by index. Awake falls back to the first preset. Start
 * reads the saved Quality setting from GameSettings and applies it. InitSettings pushes the preset
 * to Unity's quality level, the registered ShaderSwitchers, the prop groups, the water LOD
 * objects, the lens flare, the camera distances and every SpawnerManager, and only then notifies
 * onQualityChanged listeners. The preset's own qualityLevel is Unity's quality index and is
 * separate from this manager's preset index.
 */
using UnityEngine;
using System.Collections.Generic;
using dalreno;

[System.Serializable]
public class QualitySetting
{
	public int qualityLevel;
	public Shader objectShader;

	[Space(10f)]
	public float clippingDistance = 150;
	public float fogStart = 50;
	public float fogEnd = 150;
	public float propDistance = 100;
	public float npcDistance = 80;
	public int npcMaxCount = 20;
	
	public float carDistance = 100;
	public int carMaxCount = 5;
	
	[Space(10f)]
	public bool simpleCars = true;
	public bool simpleWater = true;
	public bool simpleTerrain = true;
}

public class QualityManager : Singleton<QualityManager> 
{
	public delegate void OnQualityChanged(QualitySetting setting);
	public OnQualityChanged onQualityChanged;
	
	public int qualityLevel;
	public GameObject[] waterLOD;
	public GameObject propsHD;
	public GameObject propsHD2;
	public FlareLayer flare;

	public QualitySetting[] qualitySettings;

	private Transform player;
	private QualitySetting currentQuality;
	private RenderDistances renderSettings;
	private DMM.DMMap map;
	private List<ShaderSwitcher> shaderObjects = new List<ShaderSwitcher>();

	void Awake()
	{
		// Stops the device screen from dimming or sleeping during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		renderSettings = FindObjectOfType<RenderDistances>();
		map = FindObjectOfType<DMM.DMMap>();
		
		currentQuality = qualitySettings[0];
	}
	
	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player").transform;
		qualityLevel = GameSettings.Instance.GetSetting(Setting.Type.Quality).Value;
		SetQualityTo(qualityLevel);
	}
	
	public Transform Player
	{
		get
		{
			if(player == null)
			{
				player = GameObject.FindGameObjectWithTag("Player").transform;
				// The assignment above makes the recursive call return the newly cached transform
				// on its second pass.
				return this.Player;
			}
			else
			{
				return player;
			}
		}
	}
	
	public QualitySetting CurrentQuality
	{
		get
		{
			return currentQuality;
		}
		set
		{
			currentQuality = value;
		}
	}
	
	public void AddObject(ShaderSwitcher item)
	{
		shaderObjects.Add(item);
	}
	
	public void RemoveObject(ShaderSwitcher item)
	{
		shaderObjects.Remove(item);
	}
	
	public void SetQualityTo(int qualityLevel)
	{
		// Indices at or past the array length are ignored and keep the current preset; with three
		// presets, 3 does nothing.
		if(qualitySettings.Length > qualityLevel)
		{
			this.CurrentQuality = qualitySettings[qualityLevel];
			this.InitSettings();
		}
	}
	
	public void InitSettings()
	{
		QualitySettings.SetQualityLevel(CurrentQuality.qualityLevel);
		
		foreach(ShaderSwitcher item in shaderObjects)
			item.SetShader(CurrentQuality.objectShader);
		
		// Prop tiers follow Unity's level: level 1 shows propsHD only, and level 2 or higher shows
		// both groups.
		propsHD.SetActive(CurrentQuality.qualityLevel > 0);
		propsHD2.SetActive(CurrentQuality.qualityLevel > 1);
		
		// Needs at least two entries: index 0 is the detailed water and index 1 the simple water,
		// and exactly one is active.
		if(waterLOD.Length > 1)
		{
			waterLOD[0].SetActive(!CurrentQuality.simpleWater);
			waterLOD[1].SetActive(CurrentQuality.simpleWater);
		}
		
		flare.enabled = CurrentQuality.qualityLevel > 0;
		
		renderSettings.ChangeCameraSettings(CurrentQuality);

		SpawnerManager[] spawners = FindObjectsOfType<SpawnerManager>();
		foreach(SpawnerManager spawner in spawners)
		{
			spawner.QualityChanged();
		}
		
		if(onQualityChanged != null) onQualityChanged(CurrentQuality);
	}
	
	public void ToggleQuality()
	{
		// Cycles through presets, so with three of them the order is 0, 1, 2, 0.
		++qualityLevel;
		
		if(qualityLevel >= qualitySettings.Length)
			qualityLevel = 0;
		
		SetQualityTo(qualityLevel);
	}
	
	public bool IsWithinDistance(Vector3 objectPosition, float distance)
	{
		// This checks the cached field, not the Player property, so the result is false until
		// Start has found the player.
		if(player == null)
			return false;
		
		return UT.Distance(objectPosition, this.Player.position) < UT.Sqr(distance);
	}
}
