/*
 * Holds the per-NPC tuning values and gang membership, and OwnGang looks up the gang object lazily
 * by name.
 */
using UnityEngine;
using RAIN.Navigation.Waypoints;

[System.Serializable]
public class NPCSettings
{
    public string waypointNetwork;
    public bool isMale;

    public float health = 100;
    public float combat = 5;
    public float speed = 0.5f;
    public float aim = 1;
    public float fleeHealth = 50;
    public float remainingHealth = 100;
    public bool aggressive = true;

    [HideInInspector]
    public Gang ownGang;

    public GanglandManager.GangName ownGangName;

    public Gang OwnGang {
        get {

            // The cached gang is looked up again whenever ownGangName has changed, for example
            // after FollowLeader copies a leader's gang.
            if (ownGang == null || ownGang.gangName != ownGangName) {
                ownGang = GanglandManager.Instance.GetGangInfo(ownGangName);
            }

            return ownGang;
        }
    }
}
