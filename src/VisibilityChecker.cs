/*
 * Moves its object to a given point and reports whether the assigned renderer is currently seen by
 * any camera.
 */
using UnityEngine;

public class VisibilityChecker : MonoBehaviour
{
    public Renderer renderer;

    public void MoveTo(Vector3 position)
    {
        transform.position = position;
    }

    public bool IsVisible()
    {
        return renderer.isVisible;
    }
}
