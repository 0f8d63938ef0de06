/*
 * Moves cam to the mouse's screen-space position on each OnDrag call.
 */
using UnityEngine;



public class DragListener : MonoBehaviour
{
    public Transform cam;


    
    public void OnDrag()
    {
        cam.position = Input.mousePosition;
    }
}
