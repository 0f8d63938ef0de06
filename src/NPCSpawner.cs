/*
 * Spawn point that is disabled until Enable gives it a SpawnerManager, then asks the manager in a
 * loop whether to spawn more NPCs at its position.
 */
using UnityEngine;
using System.Collections;

public class NPCSpawner : MonoBehaviour {

    SpawnerManager manager;

    public Vector3 position;
    Renderer renderer;

    void Awake()
    {
        position = transform.position;
        renderer = GetComponent<Renderer>();
        // Starting disabled keeps the spawn loop idle until Enable is called.
        enabled = false;
    }

    void Start() {

    }

    public void Enable(SpawnerManager sm) {
        manager = sm;
        enabled = true;

        StartCoroutine("SpawnNPCS");
    }

    IEnumerator SpawnNPCS()
    {
        // The random first delay staggers spawners that are enabled together.
        yield return new WaitForSeconds(Random.Range(0.1f, 0.99f));
        while (enabled) {

            if (manager.IsSpawnMore(position)) {
                manager.SpawnNPCAt(position);
                // The integer Range gives a pause of 5 to 9 whole seconds after each spawn.
                yield return new WaitForSeconds(Random.Range(5, 10));

            } else {
                yield return new WaitForSeconds(1f);
            }
        }
    }

    public bool CanSpawnCustomer()
    {
        // A customer may spawn only while no camera sees this renderer and the manager allows more
        // NPCs.
        if (renderer.isVisible == false && manager.IsSpawnMore(position)) {
            return true;
        }

        return false;
    }
}
