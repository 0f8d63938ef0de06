/*
 * Looks for a StonerController on colliders entering or leaving this trigger; on exit it also
 * requires InputR not to be in Driving mode.
 */
using UnityEngine;


public class DrivableCar : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		StonerController stoner = other.GetComponent<StonerController>();

		if(stoner)
		{
		}
	}

	void OnTriggerExit(Collider other)
	{
		StonerController stoner = other.GetComponent<StonerController>();

		if(stoner && InputR.Instance.mode != InputR.Mode.Driving)
		{
		}
	}
	
}
