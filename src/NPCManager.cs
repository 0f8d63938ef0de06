/*
 * Holds downtown and hood NPC prefab arrays assigned in the Inspector.
 */
using UnityEngine;

public class NPCManager : dalreno.Singleton<NPCManager> {

	public GameObject[] downtownNPC;
	public GameObject[] hoodNPC;

    void Start() {
        GetDownloadableContent();
    }

    void GetDownloadableContent() {
    }

	void Update () {

	}
}
