/*
 * Marks a third-person controller as in water while its collider is inside this trigger, and
 * clears the flag when it leaves.
 */
using UnityEngine;

public class OceanCollider : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		ThirdPersonController tp = other.GetComponent<ThirdPersonController>();
		if(tp != null){
			tp.inWater = true;
		}
	}
	void OnTriggerExit(Collider other) {
		ThirdPersonController tp = other.GetComponent<ThirdPersonController>();
		if(tp != null){
			tp.inWater = false;
		}
	}
}
