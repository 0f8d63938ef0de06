using UnityEngine;

/// <summary>
/// Applies a quality tier's view distances: the main camera's far clip and the fog range.
/// </summary>
public class RenderDistances : MonoBehaviour
{
	public void ChangeCameraSettings(QualitySetting quality)
	{
		Camera.main.farClipPlane = quality.clippingDistance;
		RenderSettings.fogStartDistance = quality.fogStart;
		RenderSettings.fogEndDistance = quality.fogEnd;
	}
}
