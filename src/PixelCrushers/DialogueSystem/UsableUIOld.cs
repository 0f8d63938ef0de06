/*
 * A prompt that shows and hides a name and button image on its own canvas. It fades the canvas
 * group and runs a face-camera helper only while visible. It neither follows a usable nor uses the
 * HUD button, and OnUseSend travels up this object's own hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PixelCrushers.DialogueSystem
{
    /// <summary>
    /// Interactive HUD entry. Supports fading in & out.
    /// </summary>
    [AddComponentMenu("Dialogue System/UI/Unity UI/Selection/Usable Unity UI")]
    public class UsableUIOld : MonoBehaviour
    {
        public Text nameText;
        public Image buttonImage;

        public PixelCrushers.DialogueSystem.Examples.AlwaysFaceCamera faceCamera;
        private Canvas canvas;
        private CanvasGroup canvasGroup;
        private Animator animator;

        public float animationDuration = .5f;


        private Transform target;
        private bool inRange;


        public void Awake()
        {
            canvas = GetComponent<Canvas>();
            canvasGroup = GetComponent<CanvasGroup>();
            animator = GetComponent<Animator>();
        }

        public void Start()
        {
            Usable usable = Tools.GetComponentAnywhere<Usable>(gameObject);
            if (usable != null)
            {
                if (nameText != null)
                    nameText.text = usable.GetName();
            }

            if (canvas != null)
            {
                canvas.enabled = false;
            }

            // The face-camera helper runs only from Show until a fade-out completes.
            if (faceCamera != null)
            {
                faceCamera.enabled = false;
            }
        }

        public void ShowIt(Sprite buttonSprite, Transform target)
        {
            this.target = target;

            // A null sprite keeps the image that is already set.
            if (buttonSprite != null)
            {
                buttonImage.sprite = buttonSprite;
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
			if (faceCamera != null) this.faceCamera.enabled = true;
            if (canvas != null)
            {
                canvas.enabled = true;
            }
            

            if (CanTriggerAnimations())
            {
                // Cancelling first stops a running fade-out, whose completion would otherwise
                // disable the canvas again.
                LeanTween.cancel(gameObject);
                LeanTween.value(gameObject, UpdateAnim, canvasGroup.alpha, 1f, animationDuration);
            }
        }

        public void Hide()
        {
            if (CanTriggerAnimations())
            {
                LeanTween.cancel(gameObject);
                // Unlike the fade-in, this tween's completion disables the canvas and the
                // face-camera helper. Without a canvas group, the canvas is disabled at once
                // instead.
                LeanTween.value(gameObject, UpdateAnim, canvasGroup.alpha, 0, animationDuration).setOnComplete(DisableElements);
            }
            else
            {
                if (canvas != null)
                {
                    canvas.enabled = false;
                }
            }
        }

        public void OnBarkStart(Transform actor)
        {
            Hide();
        }

        public void OnBarkEnd(Transform actor)
        {
            // The prompt is re-shown after a bark only if it is still in range.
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
           // OnUse is sent to this object and its ancestors with the stored target; missing
           // handlers are ignored.
           SendMessageUpwards("OnUse",target, SendMessageOptions.DontRequireReceiver);
        }

        private void DisableElements()
        {
            if (faceCamera != null) faceCamera.enabled = false;
            canvas.enabled = false;
        }

        private void UpdateAnim(float value)
        {
            canvasGroup.alpha = value;
        }

    }
}
