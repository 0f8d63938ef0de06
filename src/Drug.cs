using UnityEngine;
using System.Collections;

public class Drug : MonoBehaviour
{
    public float timeRemaining = 0;

    public float wearOffTime = 15;

    private bool fxActive;

    /// <summary>
    /// FX start only once. Each dose sets the time to wearOffTime × quantity and restarts the
    /// timer; with wearOffTime at 0 no timer runs.
    /// </summary>
    public virtual void TakeDrug(int quantity)
    {
        if (!fxActive)
            StartFX();

        timeRemaining = wearOffTime * quantity;
        if (timeRemaining > 0)
            StartTimer();
    }

    void StartTimer()
    {
        // Started and stopped by name, so restarting never leaves two timers counting down.
        StopCoroutine("TimerRoutine");
        StartCoroutine("TimerRoutine");
    }

    public virtual void WearOff()
    {
        StopCoroutine("TimerRoutine");
        StopFX();
    }

    public virtual void StartFX()
    {
        fxActive = true;
    }

    public virtual void StopFX()
    {
        fxActive = false;
    }

    /// <summary>
    /// Counts whole seconds; e.g. 2.5 takes 3 ticks before WearOff.
    /// </summary>
    IEnumerator TimerRoutine()
    {
        while (timeRemaining > 0)
        {
            timeRemaining -= 1;
            yield return new WaitForSeconds(1);
        }
        WearOff();
    }


}
