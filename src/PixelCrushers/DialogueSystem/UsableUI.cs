/*
 * A floating prompt for the selected Usable: it follows the usable, shows its name or a no-name
 * panel, and drives the HUD's shared action button. ShowIt must come before Show, because Show
 * reads the usable's sprite. Clicking the button broadcasts OnUse to the usable. Fades run on the
 * canvas group and also scale the button, and barks hide the prompt for their duration.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PixelCrushers.DialogueSystem
{
	/// <summary>
	/// Interactive HUD entry. Supports fading in & out.
	/// </summary>
	public class UsableUI : MonoBehaviour
	{
        public Text nameText;
        public GameObject namePanel;
        public GameObject noNamePanel;

		private Canvas canvas;
		private CanvasGroup canvasGroup;
        private Button actionButton;

		public float animationDuration = .5f;

        private bool inRange;

        private Usable usable;
		private Transform target;


        public void Awake()
        {
            canvas = GetComponent<Canvas>();
            canvasGroup = GetComponent<CanvasGroup>();
        }

		public void Start()
		{
			Usable usable = Tools.GetComponentAnywhere<Usable>(gameObject);
			if (usable != null)
			{
                if (nameText != null) nameText.text = usable.GetName();
			}

			if (canvas != null)
			{
				canvas.enabled = false;
			}
            
            // The action button is not created here but taken from the HUD, so every prompt shares
            // it.
            if(actionButton == null)
                actionButton = UI.Instance.hudUI.actionButton;
		}
		/// <summary>
		/// Follows the usable every frame and keeps the name shown up to date through GetName.
		/// </summary>
		void Update()
		{
            if (usable != null && usable.transform != null)
            {
                // Follow the usable:
                transform.position = usable.transform.position + usable.offset;
                // Re-reading the name each frame keeps Lua- or variable-driven names current.
                string name = usable.GetName();
                if (name != nameText.text) nameText.text = name;
            }
		}

		public void ShowIt(Usable usable, Transform target)
		{
            this.usable = usable;
			this.target = target;

            string name = usable.GetName();
            if (!string.IsNullOrEmpty(name))
            {
                namePanel.SetActive(true);
                noNamePanel.SetActive(false);
                nameText.text = name;
            }
            else
            {
                namePanel.SetActive(false);
                noNamePanel.SetActive(true);
            }


            inRange = true;

			Show();
		}

		public void HideIt()
		{
			inRange = false;
			Hide();
		}

		public void Show()
		{
			if (canvas != null)
			{
				canvas.enabled = true;
			}
			if (CanTriggerAnimations())
			{
				// Cancelling earlier tweens also drops a pending fade-out, so its DisableElements
				// cannot hide the prompt after it has been shown again.
				LeanTween.cancel(gameObject);
                LeanTween.value(gameObject, UpdateAnim, canvasGroup.alpha, 1f, animationDuration);
            }

            actionButton.gameObject.SetActive(true);
            actionButton.image.sprite = usable.useSprite;
            // Old listeners are removed so a click only reaches the current usable.
            actionButton.onClick.RemoveAllListeners();
            actionButton.onClick.AddListener(() => { OnUseSend(); });
        }

		public void Hide()
		{
			if (CanTriggerAnimations())
			{
				LeanTween.cancel(gameObject);
				// The fade-out is fixed at 0.1 seconds, and the canvas and button are disabled
				// when it finishes. The HUD button is also hidden immediately, just below.
				LeanTween.value(gameObject, UpdateAnim, canvasGroup.alpha, 0, 0.1f).setOnComplete(DisableElements);
			}
			else
			{
				if (canvas != null)
				{
					canvas.enabled = false;
				}
			}
            UI.Instance.hudUI.actionButton.gameObject.SetActive(false);
        }

		public void OnBarkStart(Transform actor)
		{
			Hide();
		}

		public void OnBarkEnd(Transform actor)
		{
			// The prompt is re-shown only if the selector has not hidden it in the meantime.
			if (inRange)
			{
				Show();
			}
		}

		private bool CanTriggerAnimations()
		{
			return canvasGroup != null;
		}

		public void OnUseSend()
		{
			// OnUse is sent to the usable and all its children, with the selector's parent as the
			// argument; objects without a handler are ignored.
			usable.transform.BroadcastMessage("OnUse", target, SendMessageOptions.DontRequireReceiver);
		}

		private void DisableElements()
		{
			canvas.enabled = false;
            actionButton.gameObject.SetActive(false);
		}

		private void UpdateAnim(float value)
		{
			canvasGroup.alpha = value;
			// The button scales with the fade, so an alpha of 0.5 gives half size.
			actionButton.transform.localScale = Vector3.one * value;
		}

	}
}
