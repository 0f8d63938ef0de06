/*
 * Finds the scene's StonerController on wake and exposes it alongside the shared SFX mixer group.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Manager : dalreno.Singleton<Manager> {
	public StonerController stoner;
    public AudioMixerGroup sfx;

	void Awake() {
		stoner = FindObjectOfType(typeof(StonerController)) as StonerController;
	}

	void Start() {

	}





}
