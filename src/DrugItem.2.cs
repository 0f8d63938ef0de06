using UnityEngine;
using System;


/// <summary>
/// Serializable so that entries can be edited in the inspector.
/// </summary>
[System.Serializable]
public class DrugItem
{
    /// <summary>
    /// The key that TakeDrug matches against.
    /// </summary>
    public string     drugName;
    public Drug       drug;
}
