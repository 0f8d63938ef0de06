/*
 * A hired crew member that reports its death to the crew inventory before the base death routine
 * runs, and that regains health at 0.1 per second while alive and below full health.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

[System.Serializable]
public class HiredInfo {
    public string leader;
    public float remainingHealth;
}
	
public class NPCHired : NPCGangster {
    Vector3 position;

    public override void AfterDeathRoutine()
    {
        CrewInventory.Instance.CrewDead(GetComponent<CrewItem>());
        base.AfterDeathRoutine();
    }

    void Update() {

        if (IsDead == false && settings.remainingHealth < settings.health) {
            Health += Time.deltaTime * 0.1f;
        }
    }
}
