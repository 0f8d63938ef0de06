using UnityEngine;

public class PickupManager : dalreno.Singleton<PickupManager>
{
	public PickupObject weed;
	public PickupObject cash;
	public PickupObject ice;

	public PickupObject healthSmall;
	public PickupObject healthBig;

	public PickupObject weapon;
	public PickupObject ammo;
	
	/// <summary>
	/// Spawn the specified position, pickup and amount.
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="pickup">Pickup.</param>
	/// <param name="amount">Amount.</param>
	public void Spawn(Vector3 position, PickupObject.Type pickup, int amount)
	{
		PickupObject po = null;
		switch(pickup)
		{
			case PickupObject.Type.Weed: po = weed; break;
			case PickupObject.Type.Cash: po = cash; break;
			case PickupObject.Type.Ice: po = ice; break;
			// Amounts above 50 use the big health prefab; exactly 50 or less uses the small one.
			case PickupObject.Type.Health: if(amount > 50) po = healthBig; else po = healthSmall; break;
		}

		// Types with no case here, or an unassigned prefab field, spawn nothing.
		if(po == null) return;

		GameObject go = Instantiate(po.gameObject, position, Quaternion.identity);
		PickupObject pickupGo = go.GetComponent<PickupObject>();
		// The amount goes on the spawned copy, leaving the prefab unchanged.
		pickupGo.amount = amount;
		
	}

	/// <summary>
	/// Spawn the specified position, pickup, wp and amount.
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="pickup">Pickup.</param>
	/// <param name="wp">Wp.</param>
	/// <param name="amount">Amount.</param>
	public void Spawn(Vector3 position, PickupObject.Type pickup, Weapon wp, int amount)
	{
		PickupObject po = null;
		switch(pickup)
		{
			case PickupObject.Type.Weapon: po = weapon; break;
			case PickupObject.Type.Ammo: po = ammo; break;
		}

		// Only Weapon and Ammo spawn here; other types or unassigned prefabs return early.
		if(po == null) return;
		
		GameObject go = Instantiate(po.gameObject, position, Quaternion.identity);
		PickupObject pickupGo = go.GetComponent<PickupObject>();
		pickupGo.Init(wp, amount);
	}
}
