// Stand-in for the Awesome car controller: a car's parts as state; a player-driven car moves plainly from throttle and steer. Not the real asset.
using System.Collections.Generic;
using UnityEngine;

public class AwesomeCarPhysics : MonoBehaviour
{
	public bool playerControlled;
	public AudioSource audioSource;
	public float throttle, steer;          // -1..1, set by whoever drives the car
	public float maxSpeed = 20f, turnSpeed = 60f;

	HashSet<Rigidbody> struck = new HashSet<Rigidbody>();

	void Update()
	{
		if (!playerControlled || throttle == 0) { struck.Clear(); return; }
		float dt = Time.deltaTime;
		transform.rotation = transform.rotation * Quaternion.Euler(new Vector3(0, steer * turnSpeed * dt * Mathf.Sign(throttle), 0));
		transform.position = transform.position + transform.forward * (throttle * maxSpeed * dt);

		// What the moving car runs into gets the impulse of being thrown at the car's speed (GotHitCar), once per contact.
		var box = GetComponent<Collider>();
		if (box == null) return;
		var b = box.bounds;
		var now = new HashSet<Rigidbody>();
		foreach (var c in Physics.OverlapSphere(b.center, b.extents.magnitude))
		{
			var rb = c.attachedRigidbody;
			if (rb == null || rb == box.attachedRigidbody || c.isTrigger || !c.bounds.Intersects(b) || !now.Add(rb) || struck.Contains(rb)) continue;
			rb.SendMessage("GotHitCar", transform.forward * (throttle * maxSpeed * rb.mass), SendMessageOptions.DontRequireReceiver);
		}
		struck = now;
	}
}

public class AwesomeCarAI : MonoBehaviour { }

public class AwesomeController : MonoBehaviour
{
	public AwesomeCarPhysics acp;
	public AwesomeCarAI ai;

	void Awake()
	{
		if (acp == null) acp = GetComponentInChildren<AwesomeCarPhysics>();
		if (ai == null) ai = GetComponentInChildren<AwesomeCarAI>();
	}
}
