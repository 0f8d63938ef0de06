/*
 * Gives its extra NPC prefabs to the customer spawner as soon as the object wakes.
 */
using UnityEngine;
using dalreno;

public class NPCDlc : MonoBehaviour {

	public GameObject[] npcs;
	SpawnerManager spawner;
	// Use this for initialization
	void Awake () {
		spawner = CustomerManager.Instance.spawner;
		spawner.AddDLC(npcs);
	}
}
