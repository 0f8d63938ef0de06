/*
 * When a collider not tagged "Stoner" enters this trigger, its StonerController is disabled if
 * present, and with disableIcons set every DMMapIcon under it is destroyed.
 */
using UnityEngine;


public class DisableControllerTrigger : MonoBehaviour
{
    public bool  disableIcons;



    void OnTriggerEnter(Collider other)
    {
        if(other.tag != "Stoner")
        {
            StonerController scontroller = other.GetComponent<StonerController>();

            if(scontroller != null)
            { 
                scontroller.EnableController(false); 
            }

            if(disableIcons)
            {
                DMM.DMMapIcon[] icons = other.gameObject.GetComponentsInChildren<DMM.DMMapIcon>();

                for(int i=0;i<icons.Length;i++)
                {
                    // Destroy removes only the icon component and leaves its GameObject in place.
                    Destroy(icons[i]);
                }
            }
        }
    }
}
