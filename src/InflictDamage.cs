/*
 * Subtracts damage from one NPC's Health every interval seconds, using the assigned NPC or else
 * the one on the GameObject named by npcName.
 */
using UnityEngine;
using System.Collections;

public class InflictDamage : MonoBehaviour
{
    public string npcName;

    public NPC npc;
    public float damage = 1f;
    public float interval = 1f;

    void Start()
    {
        if (npc == null)
        {
            var go = GameObject.Find(npcName);
            if (go != null)
            {
                npc = go.GetComponent<NPC>();
            }
        }
        StartCoroutine("Damage");
    }

    IEnumerator Damage()
    {
        // enabled is checked only after each wait, so with damage 1 and interval 1, ten seconds
        // remove 10 Health. Disabling the component ends the loop at its next check.
        while (enabled)
        {
            yield return new WaitForSeconds(interval);
            npc.Health -= damage;
        }
    }
}
