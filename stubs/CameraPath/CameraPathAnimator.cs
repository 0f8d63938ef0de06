// Stand-in for Camera Path Animator: plays a path over time, moving its animation object along the points and sending its events. Not the real Camera Path Animator.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
	// At `time` seconds from the start, target.SendMessage(methodName).
	[Serializable]
	public class PathEvent
	{
		public float time;
		public GameObject target;
		public string methodName;
	}

	public List<PathEvent> events = new List<PathEvent>();
	public Transform animationObject;
	public List<Vector3> points = new List<Vector3>();   // world positions, spread evenly over the duration
	public float duration = 10f;                         // seconds (scaled time)
	public bool playOnStart;

	public bool isPlaying { get; private set; }
	public float currentTime { get; private set; }

	void Start()
	{
		if (playOnStart) Play();
	}

	public void Play()
	{
		isPlaying = true;
		currentTime = 0;
		Advance(0);
		foreach (var e in events.ToArray())
			if (e.target != null && e.time <= 0) e.target.SendMessage(e.methodName);
	}

	public void Stop() { isPlaying = false; }

	void Update()
	{
		if (isPlaying) Advance(Time.deltaTime);
	}

	void Advance(float dt)
	{
		float from = currentTime;
		currentTime = Mathf.Min(currentTime + dt, duration);
		if (animationObject != null && points.Count > 0)
		{
			float f = duration <= 0 ? points.Count - 1 : currentTime / duration * (points.Count - 1);
			int i = Mathf.Min((int)f, points.Count - 1);
			animationObject.position = i + 1 < points.Count ? Vector3.Lerp(points[i], points[i + 1], f - i) : points[i];
		}
		if (currentTime >= duration) isPlaying = false;
		foreach (var e in events.ToArray())
			if (e.target != null && e.time > from && e.time <= currentTime)
				e.target.SendMessage(e.methodName);
	}
}
