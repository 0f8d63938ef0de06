/*
 * Keeps at most one active drug. When TakeDrug switches drugs it wears off the previous one, then
 * doses the match, and Lua lets dialogue call TakeDrugs with a quantity of one.
 */
using PixelCrushers.DialogueSystem;


public class DrugInventory : dalreno.Singleton<DrugInventory>
{
    public DrugItem[]   drugs;

    public Drug         activeDrug;



    void OnEnable()
    {
        // Registration in OnEnable is undone in OnDisable, so Lua reaches this instance only while
        // it is enabled.
        Lua.RegisterFunction("TakeDrugs",this,typeof(DrugInventory).GetMethod("TakeDrugs"));
    }
    void OnDisable()
    {
        Lua.UnregisterFunction("TakeDrugs");
    }

    public void TakeDrugs(string drugName)
    {
        TakeDrug(drugName,1);
    }
    public void TakeDrug(string drugName, int quantity)
    {
        foreach(DrugItem drug in drugs)
        {
            if(drug.drugName == drugName)
            {
                if(activeDrug != drug.drug)
                {
                    if(activeDrug != null) activeDrug.WearOff();

                    activeDrug = drug.drug;
                }
                
                activeDrug.TakeDrug(quantity);
            }
        }
    }

    public void WearOff()
    {
        if(activeDrug != null) activeDrug.WearOff();
    }
}
