/*
 * Singleton that exposes one usableUI object reference to other code through Instance.
 */
using UnityEngine;
using dalreno;

public class PrefabHolder : Singleton<PrefabHolder> 
{
	public GameObject usableUI;
}
