/*
 * Plays the scripted opening. The screen first fades in on the knocked-down NPC, and each later
 * part fades to black, plays the next camera path and shows a subtitle. ShowLogo then starts
 * EndIntro, which turns gameplay back on, records that the intro was shown and destroys this
 * object. Part1 must run before ShowLogo, because it saves the playlist volume that ShowLogo and
 * EndIntro restore.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using dalreno;
using UnityEngine.UI;

public class IntroSequence : MonoBehaviour
{
    public IntroHelper helper;
    public NPCPlayer npc;
    public Transform playerTransform;
    public Transform playerPos;
    public BelriDor.CameraManager camMan;
    public GameObject npcManager;
    public CarManager carManager;
    public CameraPathAnimator[] paths;
    public CanvasGroup cg;
    public Text subtitle;
    public GameObject logo;

    float mastervolume;

    /// <summary>
    /// Cars and NPCs stay off for the whole sequence until EndIntro turns them back on.
    /// </summary>
    void Awake()
    {
        carManager.enabled = false;
        npcManager.SetActive(false);
    }

    void Start()
    {
        UI.Instance.hudUI.Show(false);
        subtitle.enabled = false;
        StartPart1();
    }

    void Alpha(float value)
    {
        cg.alpha = value;
    }

    void StartPart1()
    {
        // Fades the canvas group from 1 to 0 over 1.5 seconds while Part1 runs alongside it.
        LeanTween.value(gameObject, 1f, 0f, 1.5f).setOnUpdate(Alpha);
        StartCoroutine("Part1");
    }

    IEnumerator Part1()
    {
        MasterAudio.ChangePlaylistByName("Intro", false);
        MasterAudio.TriggerPlaylistClip("IntroStart");
        // Saved so the closing steps can return the music to this level.
        mastervolume = PlaylistController.InstanceByName("PlaylistController", true).PlaylistVolume;

        npc.transform.position = playerPos.position;
        npc.transform.rotation = playerPos.rotation;

        npc.anim.SetBool("Out", true);
        npc.anim.SetTrigger("KnockDown");
        // Player control stays off until EndIntro turns it back on.
        Manager.Instance.stoner.EnableController(false);

        yield return new WaitForSeconds(1f);

        subtitle.enabled = true;
        // The subtitle is visible from 1 s to 6 s into the part.
        yield return new WaitForSeconds(5f);

        subtitle.enabled = false;
    }

    void StartPart2()
    {
        // Fades to full cover over 1 second before switching camera path, which hides the cut;
        // parts 3 and 4 repeat this with paths[2] and paths[3].
        LeanTween.value(gameObject, 0f, 1, 1f).setOnUpdate(Alpha).setOnComplete(ContinuePart2);
    }

    void ContinuePart2()
    {
        // paths needs at least four entries, because ContinuePart4 uses index 3.
        paths[1].Play();
        LeanTween.value(gameObject, 1f, 0f, 0.5f).setOnUpdate(Alpha);
        StartCoroutine("Part2");
    }

    IEnumerator Part2()
    {
        subtitle.text = "A BRIGHTLINE STUDIOS PRODUCTION";
        yield return new WaitForSeconds(1f);

        subtitle.enabled = true;
        // The subtitle is visible from 1 s to 7 s after the cut.
        yield return new WaitForSeconds(6f);

        subtitle.enabled = false;
    }

    void StartPart3()
    {
        LeanTween.value(gameObject, 0f, 1, 1f).setOnUpdate(Alpha).setOnComplete(ContinuePart3);
    }

    void ContinuePart3()
    {
        paths[2].Play();
        LeanTween.value(gameObject, 1f, 0f, 0.5f).setOnUpdate(Alpha);
        StartCoroutine("Part3");
    }

    IEnumerator Part3()
    {
        subtitle.text = "IN ASSOCIATION WITH";
        yield return new WaitForSeconds(1f);

        subtitle.enabled = true;
        yield return new WaitForSeconds(6f);

        subtitle.enabled = false;
    }

    void StartPart4()
    {
        LeanTween.value(gameObject, 0f, 1, 1f).setOnUpdate(Alpha).setOnComplete(ContinuePart4);
    }

    void ContinuePart4()
    {
        paths[3].Play();
        LeanTween.value(gameObject, 1f, 0f, 0.5f).setOnUpdate(Alpha);
        StartCoroutine("Part4");
    }

    IEnumerator Part4()
    {
        subtitle.text = "HARBOR PEAK PARTNERS";
        yield return new WaitForSeconds(1f);

        subtitle.enabled = true;
        yield return new WaitForSeconds(6f);

        subtitle.enabled = false;
    }

    void WakeUp()
    {
        // Clears the Out flag that Part1 set.
        npc.anim.SetBool("Out", false);
    }

    void FadeMusic()
    {
        MasterAudio.FadePlaylistToVolume(0f, 0.5f);
        MasterAudio.PlaySound("cough", 1f, null, 0.5f);
    }

    public void ShowLogo()
    {
        // A fade time of 0 sets the volume at once to the saved level plus 0.3.
        MasterAudio.FadePlaylistToVolume(mastervolume + 0.3f, 0f);
        MasterAudio.ChangePlaylistByName("Intro", false);
        MasterAudio.TriggerPlaylistClip("IntroEnd");

        LeanTween.scale(logo, Vector3.one, 0.5f);
        StartCoroutine("EndIntro");
    }

    /// <summary>
    /// Runs on a fixed timeline with 12.8 s of waits in all (4 + 3 + 1.5 + 2 + 1 + 0.3 + 1) before
    /// the object is destroyed.
    /// </summary>
    IEnumerator EndIntro()
    {
        yield return new WaitForSeconds(4f);
        UI.Instance.fadeUI.Show();
        yield return new WaitForSeconds(3f);

        LeanTween.value(gameObject, 0f, 1f, 1f).setOnUpdate(Alpha);
        yield return new WaitForSeconds(1.5f);

        // Gameplay resumes 8.5 s in, while the fade overlay still covers the screen.
        carManager.enabled = true;
        npcManager.SetActive(true);
        UI.Instance.hudUI.Show(true);

        camMan.enabled = true;
        Manager.Instance.stoner.EnableController(true);

        // Once this is stored, IntroHelper skips the intro on later starts.
        ASS.Instance.SetInt("IntroShown", 1);

        yield return new WaitForSeconds(2f);
        

        // Music drops to silence before the logo is hidden, then returns to the saved level over 2
        // s after background music starts.
        MasterAudio.FadePlaylistToVolume(0f, 1f);

        yield return new WaitForSeconds(1f);
        logo.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        cg.alpha = 0f;

        UI.Instance.fadeUI.Hide();
        npc.Health = 5;
        yield return new WaitForSeconds(1f);

        helper.dlc.SetActive(true);
        AudioManager.Instance.PlayBGM();
        MasterAudio.FadePlaylistToVolume(mastervolume, 2f);

        UI.Instance.ShowThought(string.Empty);
        UI.Instance.ShowThought("what the hell happened here?");
        UI.Instance.ShowThought("I wonder if that pothead knows what's up...");

        Destroy(gameObject);
    }
}
