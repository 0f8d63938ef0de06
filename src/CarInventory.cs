using UnityEngine;

public class CarInventory : dalreno.Singleton<CarInventory> 
{
    /// <summary>
    /// Only holds car shop entries. Unlike crew and outfits, nothing is loaded or saved here.
    /// </summary>
    public CarItem[] carInventory;


    // Use this for initialization
    void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
