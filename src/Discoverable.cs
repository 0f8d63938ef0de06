/*
 * Keeps a map icon hidden until a "Stoner" collider enters a 4-unit trigger sphere. It then shows
 * the icon, raises an alert and saves a per-name flag so later loads skip the trigger.
 */
using UnityEngine;
using DMM;

using PixelCrushers.DialogueSystem;


public class Discoverable : MonoBehaviour
{
    bool discovered;

    SphereCollider trigger;


    
    void Start()
    {
        // The key comes from the GameObject name, so objects with the same name share discovery
        // state.
        discovered = ASS.Instance.GetInt("Discovered_" + name) == 1;

        if(discovered) OnDiscovered(); else OnUndiscovered();
    }

    void OnDiscovered()
    {
        DMMapIcon mapicon = GetComponent<DMMapIcon>();

        mapicon.enabled = true;

        if(trigger != null) Destroy(trigger);
    }

    void OnUndiscovered()
    {
        DMMapIcon mapicon = GetComponent<DMMapIcon>();

        mapicon.enabled = false;

        trigger = gameObject.AddComponent<SphereCollider>();

        trigger.radius = 4.0f;
        trigger.isTrigger = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Stoner")
        {
            OnDiscovered();

            DialogueManager.ShowAlert( "Discovered " + GetComponent<Usable>().overrideName + "!", 3.0f);

            ASS.Instance.SetInt("Discovered_" + name,1);
        }
    }
}
