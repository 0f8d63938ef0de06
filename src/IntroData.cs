/*
 * Describes one camera intro. IntroUI shows its title and calls SetCamera, which sweeps the main
 * camera from pos1 to pos2 over showTime seconds and plays intro audio. When the move finishes, a
 * one-second Invoke leads to HideIntro, and IntroUI later calls FinishMission.
 */
using UnityEngine;
using dalreno;

public class IntroData : MonoBehaviour
{
    public string title;
    public bool finishCurrentMission;

    public Transform pos1;
    public Transform pos2;
    public float showTime = 3f;

    GameObject cameraObject;

	void Start () {
        // Cached in Start, so SetCamera needs Start to have run first.
        cameraObject = Camera.main.gameObject;
	}

   void ShowIntro()
    {
        UI.Instance.introUI.Show(this);
    }

    public void SetCamera()
    {
        cameraObject.transform.position = pos1.position;
        cameraObject.transform.rotation = pos1.rotation;

        // Only the move tween carries the completion callback; setUseEstimatedTime makes both
        // tweens run on real time instead of scaled time.
        LeanTween.move(cameraObject, pos2.position, showTime).setOnComplete(HideIntroDelayed).setUseEstimatedTime(true);
        LeanTween.rotate(cameraObject, pos2.rotation.eulerAngles, showTime).setUseEstimatedTime(true);

        AudioManager.Instance.PlayTemp("Intro", "IntroEnd");
    }

    public void FinishMission()
    {
        if (finishCurrentMission)
        {
            MissionManager.Instance.SkipMission();
        }
    }

    void HideIntroDelayed()
    {
        Invoke("HideIntro", 1);
    }

    void HideIntro()
    {
        UI.Instance.introUI.Hide();
        AudioManager.Instance.ResumeGameMusic();
    }
}
