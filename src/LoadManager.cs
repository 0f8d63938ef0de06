/*
 * Runs the title screen: on start it keeps the screen awake, picks a default quality on first
 * launch, shows a random background and cast pair and drifts both sideways in endless ping-pong
 * tweens. Pressing play plays a sound, swaps the button for the loading screen and starts a
 * coroutine that loads scene index 1 asynchronously while showing its progress.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//simple title screen that will randomly show a background image and load the next level asynchronously when button is pressed
public class LoadManager : MonoBehaviour
{
    public Image bgrImage;
    public Image castImage;
    public GameObject loadingScreen;
    public GameObject playButton;
    public Text loadingText;
    public TitleScreen[] screens;


    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        SetQuality();

        // The int overload of Random.Range excludes its upper bound, so any index from 0 to
        // screens.Length - 1 can be chosen.
        TitleScreen screen = screens[Random.Range(0, screens.Length)];
        bgrImage.sprite = screen.bgr;
        castImage.sprite = screen.cast;

        // The cast drifts 50 units left and the background 40 units right, each over 25 seconds
        // and then back.
        float newX = castImage.transform.localPosition.x - 50f;
        LeanTween.moveLocalX(castImage.gameObject, newX, 25f).setLoopType(LeanTweenType.pingPong);

        newX = bgrImage.transform.localPosition.x + 40f;
        LeanTween.moveLocalX(bgrImage.gameObject, newX, 25f).setLoopType(LeanTweenType.pingPong);
    }

    void SetQuality()
    {
        // A stored -1 means no setting yet, so quality is chosen only once and later launches keep
        // the saved value.
        if (PlayerPrefs.GetInt("Setting_Quality", -1) == -1)
        {
            if (SystemInfo.systemMemorySize <= 1024)
            {
                // At 1024 MB of memory or less the resolution is halved, so 1920x1080 becomes
                // 960x540.
                Screen.SetResolution((int)(Screen.currentResolution.width * 0.5f), (int)(Screen.currentResolution.height * 0.5f), true);
                PlayerPrefs.SetInt("Setting_Quality", 0);
            }
            else
            {
                PlayerPrefs.SetInt("Setting_Quality", 1);
            }
        }
    }

    public void LoadGame()
    {
        MasterAudio.PlaySound("gunshot");
        playButton.SetActive(false);
        loadingScreen.SetActive(true);
        StartCoroutine("Load");
    }

    IEnumerator Load()
    {
        float time = Time.realtimeSinceStartup;
        loadingText.text = "SIGNING IN";

        loadingText.text = "RETRIEVING PROGRESS";

        if (ASS.Instance.GetLevel() > 1)
        {
            loadingText.text = "CHECKING FOR UPDATES";
            loadingText.text = "DOWNLOADING NEW WEED";
        }

        AsyncOperation async = SceneManager.LoadSceneAsync(1);
        async.allowSceneActivation = true;

        // The progress is polled every 0.1 seconds, so a progress of 0.45 shows "LOADING 45%
        // COMPLETE!".
        while (!async.isDone)
        {
            yield return new WaitForSeconds(0.1f);
            loadingText.text = "LOADING " + (int)(async.progress * 100f) + "% COMPLETE!";
        }
    }
}
