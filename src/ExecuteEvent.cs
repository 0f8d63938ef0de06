/*
 * Runs an inspector-set UnityEvent when one chosen trigger fires: Start (the OnAwake choice),
 * destruction, or a collider with an NPCPlayer entering or leaving. For OnMessage, nothing here
 * calls Process, so it runs only when other code calls the public Process.
 */
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("WL/ExecuteEvent")]
public class ExecuteEvent : MonoBehaviour
{
	public enum Init { OnAwake, OnDestroy, OnTriggerEnter, OnTriggerExit, OnMessage };
	public Init initialize;
	public UnityEvent events;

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
		if(events != null)
			events.Invoke();
	}
}
