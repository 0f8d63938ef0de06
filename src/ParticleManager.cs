/*
 * Spawns pooled particle effects by prefab name from a shared pool named fxPool and returns each
 * instance to the pool after a set time. It follows the current QualitySetting through
 * QualityManager's change callback. It drops a request when the quality level is 0 or lower, or
 * when the position is outside propDistance of the player.
 */
using UnityEngine;
using PathologicalGames;
using dalreno;

public class ParticleManager : Singleton<ParticleManager>
{
	private QualitySetting quality;
	private SpawnPool pool;
	
	void OnEnable()
	{
		QualityManager.Instance.onQualityChanged += QualityChanged;
		quality = 	QualityManager.Instance.CurrentQuality;
	}
	
	void OnDisable()
	{
		QualityManager.Instance.onQualityChanged -= QualityChanged;
	}
	
	void QualityChanged(QualitySetting setting)
	{
		quality = setting;
	}
	
	void Awake()
	{
		// Reuses fxPool if something already registered it and creates it otherwise, so every
		// caller shares one pool.
		if(!PoolManager.Pools.TryGetValue("fxPool", out pool))
			pool = PoolManager.Pools.Create("fxPool");
	}

	public void SpawnFX(string fx, Vector3 position, Quaternion rotation, float despawnTime)
	{
		SpawnFX(fx, position, rotation, null, despawnTime);
	}

	public void SpawnFX(string fx, Vector3 position, Quaternion rotation, Transform parent, float despawnTime)
	{
		if((quality.qualityLevel <= 0) || !QualityManager.Instance.IsWithinDistance(position, quality.propDistance))
			return;

		Transform instance = pool.Spawn(fx, position , rotation);
		if(parent != null && instance != null)
		{
			instance.SetParent(parent, true);
		}
		
		if(instance != null)
			pool.Despawn(instance, despawnTime, this.transform);
	}
}
