/*
 * Applies the InvertAim setting to the touch pad's vertical axis at start.
 */
using UnityEngine;
using dalreno;

public class TouchpadInverter : MonoBehaviour
{

	public ETCTouchPad tpad;
	
	void Start ()
	{
		// Only a setting value of exactly 1 inverts the axis.
		Invert(GameSettings.Instance.GetSetting(Setting.Type.InvertAim).Value == 1);
	}

	public void Invert (bool invert)
	{
		tpad.axisY.invertedAxis = invert;
	}

}
