/*
 * Registered MovementData entries are kept in a list that Update walks each frame, moving each NPC
 * one step towards its current waypoint. RegisterNPC fills in missing speed and reach before the
 * entry is first moved. Networks are looked up by scene object name through GetNetwork, which
 * keeps the rigs it finds in a dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using RAIN.Navigation.Waypoints;

/// <summary>
/// Walks registered NPCs along their waypoint network: the WaypointRig on the scene object named
/// like the network. An NPC heads for currentWaypoint (the nearest when none is chosen yet), and
/// within closeEnough of it takes the next one, back to the first when patrolling; otherwise it
/// stops at the last.
/// </summary>
public class NPCSimulator : dalreno.Singleton<NPCSimulator>
{
    public LayerMask deathCheckLayer;
    /// <summary>
    /// Used when a MovementData leaves these at 0 (the NPC's settings.speed comes first).
    /// </summary>
    public float defaultSpeed = 1.5f;
    public float defaultCloseEnough = 0.5f;

    List<MovementData> npcs = new List<MovementData>();
    /// <summary>
    /// A name with no rig is stored as null, and a null entry is searched for again on the next
    /// call, so a missing network costs a GameObject.Find every frame.
    /// </summary>
    Dictionary<string, WaypointRig> networks = new Dictionary<string, WaypointRig>();

    public void RegisterNPC(MovementData md)
    {
        if (md.movementSpeed <= 0)
        {
            NPC npc = md.transform.GetComponent<NPC>();
            md.movementSpeed = npc != null && npc.settings.speed > 0 ? npc.settings.speed : defaultSpeed;
        }
        if (md.closeEnough <= 0)
        {
            md.closeEnough = defaultCloseEnough;
        }
        // A repeat registration still fills in the defaults but is not added twice.
        if (!npcs.Contains(md))
        {
            npcs.Add(md);
        }
    }

    public void UnregisterNPC(MovementData md)
    {
        npcs.Remove(md);
    }

    void Update()
    {
        // Walking backwards lets RemoveAt drop an entry without skipping the next one.
        for (int i = npcs.Count - 1; i >= 0; i--)
        {
            if (npcs[i].transform == null)
            {
                npcs.RemoveAt(i);
            }
            else
            {
                Move(npcs[i]);
            }
        }
    }

    void Move(MovementData md)
    {
        Transform t = md.transform;
        NPC npc = t.GetComponent<NPC>();
        // An inactive or dead NPC keeps its waypoint index and goes on from there later.
        if (!t.gameObject.activeInHierarchy || (npc != null && npc.IsDead))
        {
            return;
        }
        WaypointSet set = string.IsNullOrEmpty(md.waypointNetwork) ? null : GetNetwork(md.waypointNetwork);
        if (set == null || set.Waypoints.Count == 0)
        {
            return;
        }
        md.lastWaypointSet = set;
        IList<Waypoint> points = set.Waypoints;
        // An unset index of -1, or one past the end of a shorter network, falls back to the
        // nearest point.
        if (md.currentWaypoint < 0 || md.currentWaypoint >= points.Count)
        {
            md.currentWaypoint = Nearest(points, t.position);
        }

        md.currentPosition = t.position;
        md.targetPosition = points[md.currentWaypoint].Position;
        Vector3 to = md.targetPosition - md.currentPosition;
        // On the arrival frame the NPC only advances its index and does not move. With 3 points at
        // index 2, patrol gives (2+1)%3 = 0; without patrol it stays at 2 and stands there.
        if (to.magnitude <= md.closeEnough)
        {
            if (md.currentWaypoint + 1 < points.Count || md.patrol)
            {
                md.lastWaypoint = md.currentWaypoint;
                md.currentWaypoint = (md.currentWaypoint + 1) % points.Count;
            }
            return;
        }
        t.position = Vector3.MoveTowards(md.currentPosition, md.targetPosition, md.movementSpeed * Time.deltaTime);
        // The target is raised to the NPC's own height so it only turns about the vertical axis.
        t.LookAt(new Vector3(md.targetPosition.x, t.position.y, md.targetPosition.z));
    }

    WaypointSet GetNetwork(string network)
    {
        WaypointRig rig;
        if (!networks.TryGetValue(network, out rig) || rig == null)
        {
            GameObject go = GameObject.Find(network);
            rig = go != null ? go.GetComponent<WaypointRig>() : null;
            networks[network] = rig;
        }
        return rig != null ? rig.WaypointSet : null;
    }

    static int Nearest(IList<Waypoint> points, Vector3 position)
    {
        int nearest = 0;
        for (int i = 1; i < points.Count; i++)
        {
            // UT.Distance is squared, which gives the same order as true distance.
            if (UT.Distance(points[i].Position, position) < UT.Distance(points[nearest].Position, position))
            {
                nearest = i;
            }
        }
        return nearest;
    }
}
