/*
 * Holds gas and damage settings for a car; SustainDamage adds up damage until FixDamage resets it
 * to zero.
 */
using UnityEngine;

public class CarLogic : MonoBehaviour {
	public AwesomeCarPhysics acp;

	[Header("CAR SETTINGS")]
	public bool useGas;
	public bool useDamage;
	public float gasCap;
	public float gasConsumption;
	public float maxDamage;

	float gasRemaining;
	float currentDamage;

	public void Update () {
	
	}

	public void SustainDamage(float damage)
	{
		currentDamage += damage;
		// True once damage passes 60% of maxDamage, e.g. 7 of 10 gives 0.7.
		if(currentDamage/maxDamage > .6f)
		{
		}
	}

	public void FixDamage()
	{
		currentDamage = 0;
	}

	public void Explode()
	{
	
	}

	public void RefillTank()
	{

	}
}
