/*
 * Every 0.9 seconds, for as long as the object lives, calls DisableDealer on each DealerZone found
 * among its children during Awake; zones added later are not included.
 */
using UnityEngine;
using System.Collections;


public class DealerManager : MonoBehaviour {
    DealerZone[] zones;

    void Awake() {
        zones = GetComponentsInChildren<DealerZone>();
    }

    void Start() {
        StartCoroutine("DisableDealers");
    }

    IEnumerator DisableDealers() {
        while (true) {
            foreach (DealerZone zone in zones) {
                zone.DisableDealer();
            }

            yield return new WaitForSeconds(0.9f);
        }
    }
}
