// Stand-in for the Awesome car controller: a car's parts as state; a player-driven car moves plainly from throttle and steer. Not the real asset.
using UnityEngine;

public class AwesomeCarPhysics : MonoBehaviour
{
	public bool playerControlled;
	public AudioSource audioSource;
	public float throttle, steer;          // -1..1, set by whoever drives the car
	public float maxSpeed = 20f, turnSpeed = 60f;

	void Update()
	{
		if (!playerControlled || throttle == 0) return;
		float dt = Time.deltaTime;
		transform.rotation = transform.rotation * Quaternion.Euler(new Vector3(0, steer * turnSpeed * dt * Mathf.Sign(throttle), 0));
		transform.position = transform.position + transform.forward * (throttle * maxSpeed * dt);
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
