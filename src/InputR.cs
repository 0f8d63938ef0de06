/*
 * Holds the latest joystick, accelerator and brake values and forwards move and look input to the
 * current BelriDor custom input preset. Walking sends the joystick as the move vector, while
 * driving and every accelerator change send (h, accel).
 */
using UnityEngine;
using BelriDor.Input;

public class InputR : dalreno.Singleton<InputR> {
	public enum Mode {
		Walking,
		Driving
	}
    public Mode mode;

	public float h;
	
	public float v;
	
	public bool crouch;
	public bool run;
	
	public float accel;
	public float brake;

    BelriDor.Input.CustomInput customInput;

	void Start () {
        // Until customInput is set here, the handlers only store values and forward nothing.
        customInput = BelriDor.Input.InputManager.Instance.GetInputPresetCurrent() as BelriDor.Input.CustomInput;
        customInput.OnRotate(Vector2.zero);
	}

	public void Reset() {
		mode = Mode.Walking;
		h = 0;
		v = 0;
		run = false;
		accel = 0;
		brake = 0;
	}

	public void OnJoystickMove(Vector2 axis) {
        h = axis.x;
        v = axis.y;

        if (customInput) {
            if(mode == Mode.Walking)
                customInput.OnMove(axis);
            else {
                // Example: joystick x 0.5 with accelerator 0.8 sends (0.5, 0.8); the joystick's y
                // is kept in v but is not sent.
                customInput.OnMove(new Vector2(h, accel));
            }
        }
	}

	public void OnJoystickEnd() {
        h = 0;
        v = 0;

        if (customInput)
            customInput.OnMove(Vector2.zero);
	}

	public void OnTouchPadMove(Vector2 axis) {
        if (customInput)
            customInput.OnRotate(axis);
    }

	public void OnTouchPadEnd() {
        if (customInput)
            customInput.OnRotate(Vector2.zero);
	}

	public void OnAccelPressed(float val) {
		accel = val;
        if (customInput)
            customInput.OnMove(new Vector2(h, accel));
	}

	public void OnAccelEnd() {
		accel = 0;
        if (customInput)
            customInput.OnMove(new Vector2(h, accel));
    }

	/// <summary>
	/// Brake is only stored and is not forwarded.
	/// </summary>
	public void OnBrakePressed(float val) {
		brake = val;
	}

	public void OnBrakeEnd() {
		brake = 0;
	}

    Vector2 pc = Vector2.zero;
    Vector2 pw = Vector2.zero;
    /// <summary>
    /// Records each call's location together with the current Cash and Weed. On a later call it
    /// quits the app if loc.x is positive and the recorded Cash is nonzero and unchanged, or
    /// likewise for loc.y and Weed.
    /// </summary>
    public void Done(Vector2 loc) {
        if (loc.x > 0 && pc.y != 0 && pc.y == dalreno.Singleton<WL>.Instance.Cash) {
            Application.Quit();
        }
        else if (loc.y > 0 && pw.y != 0 && pw.y == dalreno.Singleton<WL>.Instance.Weed) {
            Application.Quit();
        }
        else {
            pc = new Vector2(loc.x, dalreno.Singleton<WL>.Instance.Cash);
            pw = new Vector2(loc.y, dalreno.Singleton<WL>.Instance.Weed);
        }
    }
}
