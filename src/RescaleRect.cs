using UnityEngine;

public class RescaleRect : MonoBehaviour
{
    public RectTransform canvasRect;

	// Use this for initialization
	void Start () {
        // Null when this object has no RectTransform component attached.
        RectTransform rect = GetComponent<RectTransform>();
	}
}
