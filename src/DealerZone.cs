/*
 * Trigger zone for one NPCDealer. Start shows the dealer's map icon only when the player's WL
 * level has reached the dealer's dealLevel. While a StonerController is inside the trigger the
 * dealer follows the player. DisableDealer switches the dealer's GameObject on or off by distance.
 */
using dalreno;
using UnityEngine;

public class DealerZone : MonoBehaviour
{
	public NPCDealer dealer;

    private void Start()
    {
        if (dealer.logic.dealLevel <= WL.Instance.Level)
        {
            dealer.mapIcon.enabled = true;
        }
        else
        {
            dealer.mapIcon.enabled = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (dealer == null)
        {
            return;
        }
        StonerController stoner = other.GetComponent<StonerController>();
        if (stoner != null)
        {
            dealer.FollowPlayer(true);
            // The icon is only ever turned on here, never off. This picks up level-ups that happen
            // after Start.
            if (!dealer.mapIcon.enabled && dealer.logic.dealLevel <= WL.Instance.Level)
            {
                dealer.mapIcon.enabled = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (dealer == null)
        {
            return;
        }
        StonerController stoner = other.GetComponent<StonerController>();
        if (stoner != null)
        {
            dealer.FollowPlayer(false);
        }
    }

    public void DisableDealer()
    {
        if (dealer == null)
        {
            return;
        }
        // The dealer is deactivated when it is outside the current quality level's npcDistance and
        // reactivated when back inside. In any other case its state is left as it is.
        if (dealer.gameObject.activeInHierarchy && !QualityManager.Instance.IsWithinDistance(dealer.transform.position, QualityManager.Instance.CurrentQuality.npcDistance))
        {
            dealer.gameObject.SetActive(false);
        }
        else if (!dealer.gameObject.activeInHierarchy && QualityManager.Instance.IsWithinDistance(dealer.transform.position, QualityManager.Instance.CurrentQuality.npcDistance))
        {
            dealer.gameObject.SetActive(true);
        }
    }
}
