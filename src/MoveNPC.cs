/*
 * Teleports or routes an assigned NPC to a target transform when one chosen trigger fires.
 * SetPosition places the npc through Init and copies the waypoint's rotation. MoveTo acts only
 * when the npc is an NPCBoss, sending it toward the waypoint and optionally handing GoTo the
 * player object.
 */
using UnityEngine;

[AddComponentMenu("WL/MoveNPC")]
public class MoveNPC : MonoBehaviour 
{
	public enum Init { OnAwake, OnDestroy, OnTriggerEnter, OnTriggerExit, OnMessage };
	public enum Type { SetPosition, MoveTo };

	public Init initialize;
	public Type type;

	public NPC npc;
	public Transform targetWaypoint;

	public bool waitForPlayer;
	
	void Start()
	{
		if(initialize == Init.OnAwake)
			Process();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(initialize == Init.OnTriggerEnter && other.GetComponent<NPCPlayer>() != null)
			Process();
	}
	
	void OnTriggerExit(Collider other)
	{
		if(initialize == Init.OnTriggerExit && other.GetComponent<NPCPlayer>() != null)
			Process();
	}
	
	void OnDestroy()
	{
		if(initialize == Init.OnDestroy)
			Process();
	}
	
	public void Process()
	{
		switch(type)
		{
			case Type.SetPosition: SetPosition(); break;
			case Type.MoveTo: SetWaypoint(); break;
		}
	}

	void SetPosition()
	{
		if(npc != null)
		{
			npc.Init(targetWaypoint.position);
			npc.gameObject.transform.rotation = targetWaypoint.rotation;
		}
	}
	
	void SetWaypoint()
	{
		if(npc != null)
		{
			// Any other NPC type gets no move order: the cast yields null and nothing happens.
			NPCBoss boss = npc as NPCBoss;
			if(boss != null)
			{
				// The player comes from QualityManager's cached Player property; with
				// waitForPlayer off, GoTo receives null instead.
				if(waitForPlayer)
					boss.GoTo(targetWaypoint.position, QualityManager.Instance.Player.gameObject);
				else
					boss.GoTo(targetWaypoint.position, null);
			}
		}
	}
}
