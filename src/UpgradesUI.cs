/*
 * Holds inspector references to a content Transform and a prefab GameObject, with no behaviour of
 * its own.
 */
using UnityEngine;

public class UpgradesUI : MonoBehaviour
{
    public Transform content;
    public GameObject uiPrefab;
}
