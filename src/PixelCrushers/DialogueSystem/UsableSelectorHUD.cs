/*
 * Each frame outside dialogue, picks the nearby Usable closest to the camera's line of sight and
 * drives a single UsableUI instance for it. Candidates come from an overlap sphere around this
 * object and must be enabled, pass IsShow and be within their own use distance. The UI is shown or
 * hidden only when the selection changes, and it stays hidden for the length of a conversation.
 */
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
	/// <summary>
	/// Selects the usable object the player is facing and shows an icon onscreen.
	/// </summary>
	public class UsableSelectorHUD : MonoBehaviour
	{
		public UsableUI usableUI;
		public LayerMask targetLayers;
		public float radius;
        Usable usable;
		Camera cam;

		bool lastInRange;
		bool inDialogue;



        void Start()
        {
			cam = Camera.main;
            // The prefab reference is replaced by a copy created far below the scene, and all
            // later show and hide calls go to that copy.
            GameObject usableGO = Instantiate(usableUI.gameObject, Vector3.up * -100, Quaternion.identity);
			usableUI = usableGO.GetComponent<UsableUI>(); 
				
        }

        public void Update()
        {

            if (!inDialogue) SelectUsable(radius);
        }

		void SelectUsable(float radius)
		{
			Usable foundUsable = null;
			float ClosestAngle = Mathf.Infinity;
			Collider[] hitColliders = null;
				hitColliders = Physics.OverlapSphere(transform.position, radius, targetLayers);

                for (int i = 0; i < hitColliders.Length; i++)
                {
                    Vector3 directionToTarget = hitColliders[i].transform.position - cam.transform.position;
                    float angle = Vector3.Angle(cam.transform.forward, directionToTarget);
                    // The smallest angle between the camera's forward direction and the direction
                    // to the collider wins. For example, candidates at 30° and 10° leave the 10°
                    // one selected. The angle test comes first, so components are looked up only
                    // for colliders that could still win.
                    if (angle < ClosestAngle)
                    {
                        Usable possibleSelectable = hitColliders[i].gameObject.GetComponent<Usable>();
                        // The Usable may sit on the collider itself or on one of its parents.
                        if (!possibleSelectable) possibleSelectable = hitColliders[i].gameObject.GetComponentInParent<Usable>();
                        if (possibleSelectable != null && possibleSelectable.enabled && possibleSelectable.IsShow() && IsUsableInRange(possibleSelectable))
                        {
                            ClosestAngle = angle;
                            foundUsable = possibleSelectable;
                        }
                    }
                }
			OnSelectedUsable(foundUsable);
		}

        void OnSelectedUsable(Usable usable)
        {
            // The method acts only on a change: losing the selection hides the UI, and a new
            // selection shows it. The same usable on consecutive frames does nothing.
            if (this.usable != usable && usable== null)
            {
                this.usable = usable;
                HideControls();
            }
            else if (this.usable != usable)
            {
                this.usable = usable;
                ShowControls();
            }
        }

        void ShowControls()
        {
            if (usable == null)
                return;

            // This object's parent is passed as the target that later receives OnUse.
            usableUI.ShowIt(usable, transform.parent);
        }

        void HideControls()
        {
            usableUI.HideIt();
        }

        bool IsUsableInRange(Usable usable)
        {
            return UT.Distance(usable.transform.position, transform.position) < UT.Sqr(usable.maxUseDistance);
        }

        public void OnConversationStart(Transform actor)
        {
            inDialogue = true;
            HideControls();
        }

        public void OnConversationEnd(Transform actor)
        {
            inDialogue = false;
            // After a conversation, the prompt reappears for whatever usable was selected before
            // it, until the next Update picks again.
            ShowControls();
        }

	}
}
