using UnityEngine;

/// <summary>
/// Has no overrides, so it uses the base behaviour: all stat bars hidden and "BUY NOW!".
/// </summary>
public class DrugItem : MarketItem
{
    [Header("ITEM DATA")]
    public string drugName;
    public Drug drug;
}
