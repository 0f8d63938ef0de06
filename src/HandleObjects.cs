/*
 * Enables, disables or destroys a list of scene objects after a delay when one chosen trigger
 * fires: Start, destruction, or a collider with an NPCPlayer entering or leaving. Process does not
 * act directly. It schedules one of three handlers by name through Invoke, so the delay is counted
 * in scaled game time.
 */
using UnityEngine;

[AddComponentMenu("WL/HandleObjects")]
public class HandleObjects : MonoBehaviour
{
	public enum Init { OnAwake, OnDestroy, OnTriggerEnter, OnTriggerExit, OnMessage };
	public enum Type { Enable, Disable, Destroy };

	public Init initialize;
	public Type type;
	public float delay;
	public GameObject[] objects;
     public string[] names;
	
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

	void Process()
	{
		// Each string passed to Invoke must match a handler name exactly, so renaming EnableObj,
		// DisableObj or DestroyObj without changing these strings stops that mode from running,
		// with no compile error.
		switch(type)
		{
			case Type.Enable: Invoke("EnableObj", delay); break;
			case Type.Disable: Invoke("DisableObj", delay); break;
			case Type.Destroy: Invoke("DestroyObj", delay); break;
		}
	}

	void EnableObj()
	{
		for(int i = 0; i < objects.Length; ++i)
		{
			if(objects[i] != null) objects[i].SetActive(true);
		}
	}
	
	void DisableObj()
	{
		for(int i = 0; i < objects.Length; ++i)
		{
			if(objects[i] != null) objects[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Only the Destroy mode reads names. Each non-null name is looked up with GameObject.Find,
	/// which returns only the first active object with that name, and the match is destroyed;
	/// Enable and Disable ignore names.
	/// </summary>
	void DestroyObj()
	{
		for(int i = 0; i < objects.Length; ++i)
		{
			if(objects[i] != null) Destroy(objects[i]);
		}

          for(int i = 0; i < names.Length; ++i)
          {
               if(names[i] != null)
               {
                    GameObject go = GameObject.Find(names[i]);
                    if(go != null)
                         Destroy(go);
               }
          }
	}
}
