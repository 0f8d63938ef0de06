/*
 * Runs a screenshot-sharing mode. Entering it hides the main UI, freezes time and shows the share
 * canvas. The share button hides the controls, captures the screen to a PNG under persistent data
 * and passes that file to an Android share chooser. Leaving the mode shows the UI again and eases
 * timeScale back to 1 over one second of real time. ShareFile calls Android Java classes, so
 * sharing depends on running on Android.
 */
using System.Collections;
using dalreno;
using UnityEngine;

public class SocialShare : MonoBehaviour
{
    public GameObject shareCanvas;

    public GameObject shareButton;

    public GameObject backButton;

    public void EnterShareMode()
    {
        UI.Instance.gameObject.SetActive(false);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("newTask");
        Time.timeScale = 0f;

        shareCanvas.SetActive(true);
        shareButton.SetActive(true);
        backButton.SetActive(true);
    }

    public void ExitShareMode()
    {
        UI.Instance.gameObject.SetActive(true);
        // Estimated time is used because timeScale is 0 at this point, so a tween on scaled time
        // would not advance.
        LeanTween.value(gameObject, SetTime, Time.timeScale, 1f, 1f).setUseEstimatedTime(true);
        shareCanvas.SetActive(false);
    }

    private void SetTime(float value)
    {
        Time.timeScale = value;
    }

    public void ShareButtonClick()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("click");
        StartCoroutine("TakeScreen");
    }

    public void BackButtonClick()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("click");
        ExitShareMode();
    }

    private IEnumerator TakeScreen()
    {
        shareButton.SetActive(false);
        backButton.SetActive(false);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("shutter");

        // Waits several frames so the hidden buttons are no longer drawn when the capture happens.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        string destination = System.IO.Path.Combine(Application.persistentDataPath, "WeedLifeScreen.png");

        // Deleting the old file means the wait loop below ends only once the new capture has been
        // written.
        if (System.IO.File.Exists(destination))
        {
            System.IO.File.Delete(destination);
        }

        // CaptureScreenshot takes a file name rather than the full path and writes the file later.
        // The loop below therefore polls the combined path until the file appears.
        Application.CaptureScreenshot("WeedLifeScreen.png");

        while (!System.IO.File.Exists(destination))
        {
            yield return new WaitForEndOfFrame();
        }

        ShareFile(destination);
    }

    private void ShareFile(string pathto)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        AndroidJavaObject fileObject =
            uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + pathto);

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), fileObject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),
            "Try Weed Life The Game!\n\nAlso, here's some hashtags: #weedlifegame, #wl, #weedgames\nhttp://www.game.example");
        intentObject.Call<AndroidJavaObject>(
            "putExtra",
            intentClass.GetStatic<string>("EXTRA_SUBJECT"),
            "Check this game out!"
        );
        intentObject.Call<AndroidJavaObject>("setType", "image/png");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject,
            "Share Your Weed Life!");
        currentActivity.Call("startActivity", chooser);

        // Restores the UI and time as soon as the chooser is started, without waiting for the
        // user's choice.
        ExitShareMode();
    }
}
