/*
 * At start, decides whether to play the opening sequence. It plays only when the stored IntroShown
 * int is 0, the device reports more than 1024 MB of system memory, and introDisabled is off.
 * Otherwise, ResumeGame turns the world systems back on, activates dlc, starts background music
 * and destroys this object.
 */
using UnityEngine;
using dalreno;
using BelriDor;

public class IntroHelper : MonoBehaviour
{
    public GameObject npcManager;
    public CarManager carManager;
    public CameraManager camMan;
    public GameObject introSequence;
    public bool introDisabled;
    public GameObject dlc;

    void Start()
    {
        if (ASS.Instance.GetInt("IntroShown", 0) == 0 && SystemInfo.systemMemorySize > 1024 && !introDisabled)
        {
            ShowIntro();
        }
        else
        {
           ResumeGame();
        }
    }

    public void ShowIntro()
    {
        npcManager.SetActive(false);
        carManager.enabled = false;
        camMan.enabled = false;
        introSequence.SetActive(true);
    }

    public void ResumeGame()
    {
        UI.Instance.fadeUI.Hide();
        camMan.enabled = true;
        npcManager.SetActive(true);
        carManager.enabled = true;
        dlc.SetActive(true);
        AudioManager.Instance.PlayBGM();
        Destroy(gameObject);
    }
}
