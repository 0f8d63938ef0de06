// Stand-in for Easy Touch Controls: on-screen controls as axis state and UnityEvents that the host or a test fires. Not the real Easy Touch Controls.
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class ETCAxis
{
	public bool invertedAxis;
	public float axisValue;
}

[Serializable] public class ETCMoveEvent : UnityEvent<Vector2> { }
[Serializable] public class ETCValueEvent : UnityEvent<float> { }

// Touch pad and joystick: Move(delta) applies the axes' inversion and fires onMove; Release fires onMoveEnd.
public class ETCTouchPad : MonoBehaviour
{
	public ETCAxis axisX = new ETCAxis(), axisY = new ETCAxis();
	public ETCMoveEvent onMove = new ETCMoveEvent();
	public UnityEvent onMoveEnd = new UnityEvent();

	public void Move(Vector2 delta)
	{
		if (axisX.invertedAxis) delta.x = -delta.x;
		if (axisY.invertedAxis) delta.y = -delta.y;
		axisX.axisValue = delta.x;
		axisY.axisValue = delta.y;
		onMove.Invoke(delta);
	}

	public void Release()
	{
		axisX.axisValue = axisY.axisValue = 0;
		onMoveEnd.Invoke();
	}
}

public class ETCJoystick : ETCTouchPad { }

// Press(value) fires onPressedValue; Release fires onUp.
public class ETCButton : MonoBehaviour
{
	public ETCValueEvent onPressedValue = new ETCValueEvent();
	public UnityEvent onUp = new UnityEvent();

	public void Press(float value = 1f) { onPressedValue.Invoke(value); }
	public void Release() { onUp.Invoke(); }
}
