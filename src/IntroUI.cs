/*
 * Runs the screen fades around an IntroData intro. Show covers the screen, and FadeIn then reveals
 * the title and hands the camera to the intro. Hide covers the screen again before DisableUI ends
 * the intro and deactivates the panel. TryStartActions is sent on enable and TryEndActions before
 * deactivation to this GameObject's components, and no receiver is required.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using dalreno;

public class IntroUI : MonoBehaviour
{
    public Text title;
    public CanvasGroup cg;

    IntroData intro;

    void OnEnable()
    {
        SendMessage("TryStartActions", transform, SendMessageOptions.DontRequireReceiver);
        UI.Instance.hudUI.Show(false);
    }

    void OnDisable()
    {
        UI.Instance.hudUI.Show(true);
    }

    public void Show(IntroData intro)
    {
        this.intro = intro;
        title.text = intro.title;

        // Activating here runs OnEnable, which hides the HUD before the fade starts.
        gameObject.SetActive(true);

        LeanTween.value(gameObject, 0, 1f, 0.5f).setOnUpdate(SetAlphaScreen).setOnComplete(FadeIn);
    }

    void FadeIn()
    {
        title.enabled = true;
        LeanTween.value(gameObject, 1f, 0, 1f).setOnUpdate(SetAlphaScreen);
        intro.SetCamera();
    }

    public void Hide()
    {
        LeanTween.value(gameObject, 0, 1f, 1f).setOnUpdate(SetAlphaScreen).setOnComplete(DisableUI);
    }

    void DisableUI()
    {
        title.enabled = false;
        SendMessage("TryEndActions", transform, SendMessageOptions.DontRequireReceiver);
        // FinishMission runs before deactivation, and the resulting OnDisable brings the HUD back.
        intro.FinishMission();
        gameObject.SetActive(false);
    }

    void SetAlphaScreen(float value)
    {
        cg.alpha = value;
    }
}
