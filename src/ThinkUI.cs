/*
 * Queues messages and shows them one at a time in quotes, fading a canvas group in, holding it and
 * fading it out. Messages sent while the object is inactive are kept and shown once it is enabled.
 * If the object was deactivated mid-display, enabling it fades out from the leftover alpha and
 * restarts the queue.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ThinkUI : MonoBehaviour
{
    public float fadeTime = 0.5f;

    public float showTime = 5f;

    public CanvasGroup cg;

    public Text text;

    private System.Collections.Generic.Queue<string> messageQueue = new System.Collections.Generic.Queue<string>();

    /// <summary>
    /// coroutineRunning marks that ShowRoutine is inside its loop; queueRoutine records that
    /// messages arrived while the object was inactive.
    /// </summary>
    private bool coroutineRunning = false;
    private bool queueRoutine = false;

    void OnEnable()
    {
        // Deactivating the object stops its coroutines but leaves coroutineRunning true, which is
        // how an interrupted display is detected here.
        if (coroutineRunning)
        {
            StartCoroutine("ResumeRoutine");
        }
        else if (queueRoutine)
        {
            queueRoutine = false;
            StartCoroutine("ShowRoutine");
        }
    }

    public void ShowMessage(string message)
    {

        messageQueue.Enqueue(message);

        // A coroutine cannot be started on an inactive object, so the start is deferred to
        // OnEnable.
        if (!gameObject.activeInHierarchy)
            queueRoutine = true;
        else if (!coroutineRunning)
            StartCoroutine("ShowRoutine");
    }

    private IEnumerator ShowRoutine()
    {

        coroutineRunning = true;

        while (messageQueue.Count > 0)
        {
            var message = messageQueue.Dequeue();

            if (message.Length == 0)
            {
                text.text = string.Empty;
            }
            else
            {
                text.text = "\"" + message + "\"";
            }

            LeanTween.value(gameObject, 0f, 1f, fadeTime).setOnUpdate(SetAlpha);
            yield return new WaitForSeconds(fadeTime);


            // Hold time grows with message length. With showTime 5, a 20-character message stays
            // for 7 seconds before fading.
            yield return new WaitForSeconds(showTime + message.Length * 0.1f);

            LeanTween.value(gameObject, 1f, 0f, fadeTime).setOnUpdate(SetAlpha);
            yield return new WaitForSeconds(fadeTime);
        }

        coroutineRunning = false;
    }

    private IEnumerator ResumeRoutine()
    {
        // Fades from whatever alpha the interrupted routine left behind.
        LeanTween.value(gameObject, cg.alpha, 0f, fadeTime).setOnUpdate(SetAlpha);
        yield return new WaitForSeconds(fadeTime);

        StartCoroutine("ShowRoutine");
    }

    private void SetAlpha(float value)
    {
        cg.alpha = value;
    }
}
