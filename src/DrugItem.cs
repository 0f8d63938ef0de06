using UnityEngine;
using System;

/// <summary>
/// Has no overrides, so it uses the base behaviour: all stat bars hidden and "BUY NOW!".
/// Serializable so that entries can be edited in the inspector.
/// </summary>
[System.Serializable]
public class DrugItem : MarketItem
{
    [Header("ITEM DATA")]
    /// <summary>
    /// The key that TakeDrug matches against.
    /// </summary>
    public string drugName;
    public Drug drug;
}
