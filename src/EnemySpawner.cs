/*
 * Spawns random enemy prefabs from a pool at random spawn points away from the player while the
 * pool holds fewer than maxEnemies, and sends each one after the first active target.
 */
using UnityEngine;
using System.Collections;

using dalreno;

using PathologicalGames;

public class EnemySpawner : MonoBehaviour {

	#region Members

	public GameObject[] enemies;
	public Transform[] spawnPoints;
	public GameObject[] targets;

	public int maxEnemies;

	public Vector2 spawnRange;
	
	private Transform playerTransform;

	public SpawnPool pool;

	#endregion

	#region MonoBehaviour functions

	void Start(){
		playerTransform = Manager.Instance.stoner.player;

		if(pool == null){
			pool = PoolManager.Pools.Create(name);
		}

		StartCoroutine("SpawnEnemies");
	}

	#endregion

	#region Public functions

	public void StopSpawning(){
		// Stopping by name works only because Start began the coroutine with the same string.
		StopCoroutine("SpawnEnemies");
	}

	#endregion

	#region Private functions

	/// <summary>
	/// Runs until StopSpawning is called. Below the cap, it waits 0.5 s after Init before giving
	/// the follow order, then pauses a random time between spawnRange.x and spawnRange.y, plus one
	/// second on every pass.
	/// </summary>
	private IEnumerator SpawnEnemies(){
		while(true){

			if(pool.Count < maxEnemies){
				GameObject enemy = enemies[Random.Range(0, enemies.Length)];
				Transform enemySpawn = Spawn(enemy);

				// Spawn returns null when the chosen point fails the distance check against the
				// player, so this retries at a new random point every 0.1 s.
				while(!enemySpawn){
					yield return new WaitForSeconds(0.1f);
					enemySpawn = Spawn(enemy);
				}

				NPCGangster gang = enemySpawn.GetComponent<NPCGangster>();
				gang.Init(gang.transform.position);

				yield return new WaitForSeconds(0.5f);

				gang.FollowLeader(NPCGangster.FollowType.Find, GetTarget(), 1f);

				yield return new WaitForSeconds(Random.Range(spawnRange.x, spawnRange.y));
			}

			yield return new WaitForSeconds(1f);
		}
	}

	private Transform Spawn(GameObject enemy){
		Transform spawn = spawnPoints[Random.Range(0, spawnPoints.Length)];
		
		if(UT.Distance(playerTransform.position, spawn.position) > UT.Sqr(50f)){
			return pool.Spawn(enemy, spawn.position, Quaternion.identity);
		}

		return null;
	}

	/// <summary>
	/// Returns the first non-null, active target in array order, or null when there is none.
	/// </summary>
	private GameObject GetTarget(){
		foreach(GameObject target in targets){
			if(target != null && target.activeInHierarchy){
				return target;
			}
		}

		return null;
	}

	#endregion

}
