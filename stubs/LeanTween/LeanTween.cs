// Stand-in for LeanTween: tweens run each frame by a hidden runner object. Not the real LeanTween.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { notUsed, linear, clamp, pingPong, once, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutElastic }

// Up to four tweened channels (float, Vector2/3, Color).
internal struct V4
{
	public float x, y, z, w;
	public V4(float x, float y, float z = 0, float w = 0) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static readonly V4 zero = new V4(0, 0);
	public static V4 Lerp(V4 a, V4 b, float k) => new V4(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k, a.w + (b.w - a.w) * k);
}

public class LTDescr
{
	static int lastId;
	public readonly int id = ++lastId;
	internal GameObject obj;
	internal bool bound, useUnscaled, done, started, back;
	internal float time, delay, passed;
	internal int loopCount;        // 0 once, -1 forever, n: legs left (a ping-pong leg counts one)
	internal LeanTweenType loopType = LeanTweenType.clamp, ease = LeanTweenType.linear;
	internal V4 from, to;
	internal Func<V4> getFrom; // read when the tween starts, after its delay
	internal Action<V4> apply;
	internal Action<float> onUpdateFloat;
	internal Action<Vector2> onUpdateV2;
	internal Action<Vector3> onUpdateV3;
	internal Action<Color> onUpdateColor;
	internal Action onComplete;

	public LTDescr setDelay(float d) { delay = d; return this; }
	public LTDescr setEase(LeanTweenType e) { ease = e; return this; }
	public LTDescr setLoopType(LeanTweenType t) { loopType = t; if (loopCount == 0) loopCount = -1; return this; }
	public LTDescr setLoopPingPong() { return setLoopType(LeanTweenType.pingPong); }
	public LTDescr setLoopCount(int n) { loopCount = n; return this; }
	public LTDescr setRepeat(int n) { loopCount = n; if (loopType != LeanTweenType.pingPong) loopType = LeanTweenType.clamp; return this; }
	public LTDescr setUseEstimatedTime(bool b) { useUnscaled = b; return this; }
	public LTDescr setIgnoreTimeScale(bool b) { useUnscaled = b; return this; }
	public LTDescr setOnComplete(Action a) { onComplete = a; return this; }
	public LTDescr setOnUpdate(Action<float> a) { onUpdateFloat = a; return this; }
	public LTDescr setOnUpdate(Action<Vector2> a) { onUpdateV2 = a; return this; }
	public LTDescr setOnUpdate(Action<Vector3> a) { onUpdateV3 = a; return this; }
	public LTDescr setOnUpdate(Action<Color> a) { onUpdateColor = a; return this; }

	// Advances by dt; returns false once finished.
	internal bool Step(float dt)
	{
		if (bound && obj == null) return false;
		if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; delay = 0; }
		if (!started) { started = true; if (getFrom != null) from = getFrom(); }
		passed += dt;
		while (true)
		{
			float r = time <= 0 ? 1 : Mathf.Clamp01(passed / time);
			Set(back ? 1 - r : r);
			if (done) return false;
			if (r < 1) return true;
			if (loopCount == 0 || loopCount == 1) { done = true; onComplete?.Invoke(); return false; }
			if (loopCount > 0) loopCount--;
			passed = time <= 0 ? 0 : passed - time;
			if (loopType == LeanTweenType.pingPong) back = !back;
			if (time <= 0) return true;
		}
	}

	void Set(float r)
	{
		float k = Ease(ease, r);
		V4 v = V4.Lerp(from, to, k);
		apply?.Invoke(v);
		onUpdateFloat?.Invoke(v.x);
		onUpdateV2?.Invoke(new Vector2(v.x, v.y));
		onUpdateV3?.Invoke(new Vector3(v.x, v.y, v.z));
		onUpdateColor?.Invoke(new Color(v.x, v.y, v.z, v.w));
	}

	static float Ease(LeanTweenType e, float t)
	{
		switch (e)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return -t * (t - 2);
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
			case LeanTweenType.easeInOutElastic:
				if (t <= 0 || t >= 1) return t;
				const float c = 2 * Mathf.PI / 4.5f;
				return t < 0.5f
					? -(Mathf.Pow(2, 20 * t - 10) * Mathf.Sin((20 * t - 11.125f) * c)) / 2
					: Mathf.Pow(2, -20 * t + 10) * Mathf.Sin((20 * t - 11.125f) * c) / 2 + 1;
			default: return t;
		}
	}
}

public class LeanTween : MonoBehaviour
{
	static LeanTween runner;
	/// <summary>
	/// This list grows with every tween added, whereas real LeanTween keeps tweens in a fixed-size
	/// pool set by LeanTween.init (400 by default) and logs an error instead of adding a tween once
	/// that pool is full.
	/// </summary>
	readonly List<LTDescr> tweens = new List<LTDescr>();

	static List<LTDescr> Live => runner == null ? null : runner.tweens;

	static LTDescr Add(GameObject obj, float time, V4 from, V4 to)
	{
		if (runner == null)
		{
			var go = new GameObject("~LeanTween");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTween>();
		}
		var d = new LTDescr { obj = obj, bound = obj != null, time = time, from = from, to = to };
		runner.tweens.Add(d);
		return d;
	}

	void Update()
	{
		foreach (var d in tweens.ToArray())
			if (!d.done && !d.Step(d.useUnscaled ? Time.unscaledDeltaTime : Time.deltaTime))
				d.done = true;
		tweens.RemoveAll(d => d.done);
	}

	static V4 V(Vector3 v) => new V4(v.x, v.y, v.z, 0);
	static Vector3 V3(V4 v) => new Vector3(v.x, v.y, v.z);

	// Transform tweens read their start value when they start (after any delay).
	static LTDescr TransformTween(GameObject g, Vector3 to, float time, Func<Vector3> get, Action<Vector3> set)
	{
		var d = Add(g, time, V(get()), V(to));
		d.getFrom = () => V(get());
		d.apply = v => set(V3(v));
		return d;
	}

	public static LTDescr move(GameObject g, Vector3 to, float time) =>
		TransformTween(g, to, time, () => g.transform.position, v => g.transform.position = v);
	public static LTDescr move(RectTransform r, Vector3 to, float time) =>
		TransformTween(r.gameObject, to, time, () => r.anchoredPosition, v => r.anchoredPosition = v);
	public static LTDescr moveLocalX(GameObject g, float x, float time)
	{
		var t = g.transform;
		var d = Add(g, time, new V4(t.localPosition.x, 0), new V4(x, 0));
		d.getFrom = () => new V4(t.localPosition.x, 0);
		d.apply = v => { var p = t.localPosition; p.x = v.x; t.localPosition = p; };
		return d;
	}
	public static LTDescr rotate(GameObject g, Vector3 euler, float time) =>
		TransformTween(g, euler, time, () => g.transform.rotation.eulerAngles, v => g.transform.rotation = Quaternion.Euler(v));
	public static LTDescr scale(GameObject g, Vector3 to, float time) =>
		TransformTween(g, to, time, () => g.transform.localScale, v => g.transform.localScale = v);
	public static LTDescr scale(RectTransform r, Vector3 to, float time) => scale(r.gameObject, to, time);

	// Turns the object by degrees about a local axis; each loop starts again from the starting rotation.
	public static LTDescr rotateAround(GameObject g, Vector3 axis, float degrees, float time)
	{
		var t = g.transform;
		Quaternion start = t.localRotation;
		var d = Add(g, time, V4.zero, new V4(degrees, 0));
		d.getFrom = () => { start = t.localRotation; return V4.zero; };
		d.apply = v => t.localRotation = start * Quaternion.AngleAxis(v.x, axis);
		return d;
	}
	public static LTDescr rotateAround(RectTransform r, Vector3 axis, float degrees, float time) => rotateAround(r.gameObject, axis, degrees, time);

	public static LTDescr value(GameObject g, float from, float to, float time) => Add(g, time, new V4(from, 0), new V4(to, 0));
	public static LTDescr value(GameObject g, Action<float> onUpdate, float from, float to, float time) => value(g, from, to, time).setOnUpdate(onUpdate);
	public static LTDescr value(GameObject g, Vector2 from, Vector2 to, float time) => Add(g, time, new V4(from.x, from.y), new V4(to.x, to.y));
	public static LTDescr value(GameObject g, Vector3 from, Vector3 to, float time) => Add(g, time, V(from), V(to));
	public static LTDescr value(GameObject g, Color from, Color to, float time) =>
		Add(g, time, new V4(from.r, from.g, from.b, from.a), new V4(to.r, to.g, to.b, to.a));

	public static LTDescr delayedCall(float delay, Action callback) => Add(null, delay, V4.zero, V4.zero).setOnComplete(callback);

	public static void cancel(GameObject g) => cancel(g, false);
	public static void cancel(GameObject g, bool callOnComplete)
	{
		if (Live == null) return;
		foreach (var d in Live.ToArray())
			if (!d.done && d.bound && d.obj == g)
			{
				d.done = true;
				if (callOnComplete) d.onComplete?.Invoke();
			}
	}
	public static void cancel(GameObject g, int id)
	{
		if (Live == null) return;
		foreach (var d in Live) if (d.id == id && d.obj == g) d.done = true;
	}

	public static bool isTweening(GameObject g) => Live != null && Live.Exists(d => !d.done && d.bound && d.obj == g && g != null);
	public static bool isTweening(int id) => Live != null && Live.Exists(d => !d.done && d.id == id && (!d.bound || d.obj != null));
}
