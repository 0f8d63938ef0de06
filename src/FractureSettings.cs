/*
 * In Awake, copies one exit force and upwards modifier onto every FracturedObject found under this
 * object. OverrideSettings can be called again after the fields change.
 */
using UnityEngine;

public class FractureSettings : MonoBehaviour {

	#region Members

	public float exitForce;
	public float upwardsModifier;

	private FracturedObject[] objects;

	#endregion

	#region MonoBehaviour functions

	void Awake(){
		objects = GetComponentsInChildren<FracturedObject>();

		OverrideSettings();
	}

	#endregion

	#region Public functions

	public void OverrideSettings(){
		foreach(FracturedObject obj in objects){
			obj.EventDetachExitForce = exitForce;
			obj.EventDetachUpwardsModifier = upwardsModifier;
		}
	}

	#endregion

}
